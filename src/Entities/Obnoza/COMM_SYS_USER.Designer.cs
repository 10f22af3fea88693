using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Obnoza.FC.Entities.Obnoza
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_SYS_USER")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class COMM_SYS_USER : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new COMM_SYS_USER object.
        /// </summary>
        /// <param name="uSER_ID">Initial value of the USER_ID property.</param>
        public static COMM_SYS_USER CreateCOMM_SYS_USER(global::System.String uSER_ID)
        {
            COMM_SYS_USER commSysUser = new COMM_SYS_USER();
            commSysUser.USER_ID = uSER_ID;
            return commSysUser;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String USER_ID
        {
            get
            {
                return _USER_ID;
            }
            set
            {
                if (_USER_ID == value) return;
                this.ReportPropertyChanging("USER_ID");
                _USER_ID = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("USER_ID");
            }
        }
        private global::System.String _USER_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String USER_NAME
        {
            get
            {
                return _USER_NAME;
            }
            set
            {
                this.ReportPropertyChanging("USER_NAME");
                _USER_NAME = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("USER_NAME");
            }
        }
        private global::System.String _USER_NAME;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String PASSWORD
        {
            get
            {
                return _PASSWORD;
            }
            set
            {
                this.ReportPropertyChanging("PASSWORD");
                _PASSWORD = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("PASSWORD");
            }
        }
        private global::System.String _PASSWORD;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String USER_TYPE
        {
            get
            {
                return _USER_TYPE;
            }
            set
            {
                this.ReportPropertyChanging("USER_TYPE");
                _USER_TYPE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("USER_TYPE");
            }
        }
        private global::System.String _USER_TYPE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> AVAIL_DATE
        {
            get
            {
                return _AVAIL_DATE;
            }
            set
            {
                this.ReportPropertyChanging("AVAIL_DATE");
                _AVAIL_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AVAIL_DATE");
            }
        }
        private Nullable<global::System.Decimal> _AVAIL_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String USER_ROLE
        {
            get
            {
                return _USER_ROLE;
            }
            set
            {
                this.ReportPropertyChanging("USER_ROLE");
                _USER_ROLE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("USER_ROLE");
            }
        }
        private global::System.String _USER_ROLE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LAND_DATE
        {
            get
            {
                return _LAND_DATE;
            }
            set
            {
                this.ReportPropertyChanging("LAND_DATE");
                _LAND_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LAND_DATE");
            }
        }
        private Nullable<global::System.DateTime> _LAND_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> LAST_LAND_DATE
        {
            get
            {
                return _LAST_LAND_DATE;
            }
            set
            {
                this.ReportPropertyChanging("LAST_LAND_DATE");
                _LAST_LAND_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LAST_LAND_DATE");
            }
        }
        private Nullable<global::System.DateTime> _LAST_LAND_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String LOCKED_IF
        {
            get
            {
                return _LOCKED_IF;
            }
            set
            {
                this.ReportPropertyChanging("LOCKED_IF");
                _LOCKED_IF = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LOCKED_IF");
            }
        }
        private global::System.String _LOCKED_IF;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> CREATE_DATE
        {
            get
            {
                return _CREATE_DATE;
            }
            set
            {
                this.ReportPropertyChanging("CREATE_DATE");
                _CREATE_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CREATE_DATE");
            }
        }
        private Nullable<global::System.DateTime> _CREATE_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> MODIFY_DATE
        {
            get
            {
                return _MODIFY_DATE;
            }
            set
            {
                this.ReportPropertyChanging("MODIFY_DATE");
                _MODIFY_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MODIFY_DATE");
            }
        }
        private Nullable<global::System.DateTime> _MODIFY_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String SEND_INDICATE
        {
            get
            {
                return _SEND_INDICATE;
            }
            set
            {
                this.ReportPropertyChanging("SEND_INDICATE");
                _SEND_INDICATE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SEND_INDICATE");
            }
        }
        private global::System.String _SEND_INDICATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CLEW_QUESTION
        {
            get
            {
                return _CLEW_QUESTION;
            }
            set
            {
                this.ReportPropertyChanging("CLEW_QUESTION");
                _CLEW_QUESTION = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CLEW_QUESTION");
            }
        }
        private global::System.String _CLEW_QUESTION;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CLEW_SOLUTION
        {
            get
            {
                return _CLEW_SOLUTION;
            }
            set
            {
                this.ReportPropertyChanging("CLEW_SOLUTION");
                _CLEW_SOLUTION = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CLEW_SOLUTION");
            }
        }
        private global::System.String _CLEW_SOLUTION;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ORG_ID
        {
            get
            {
                return _ORG_ID;
            }
            set
            {
                this.ReportPropertyChanging("ORG_ID");
                _ORG_ID = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ORG_ID");
            }
        }
        private global::System.String _ORG_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String AUDIT_STATE
        {
            get
            {
                return _AUDIT_STATE;
            }
            set
            {
                this.ReportPropertyChanging("AUDIT_STATE");
                _AUDIT_STATE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("AUDIT_STATE");
            }
        }
        private global::System.String _AUDIT_STATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String IP
        {
            get
            {
                return _IP;
            }
            set
            {
                this.ReportPropertyChanging("IP");
                _IP = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("IP");
            }
        }
        private global::System.String _IP;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String RSS_MEDIA
        {
            get
            {
                return _RSS_MEDIA;
            }
            set
            {
                this.ReportPropertyChanging("RSS_MEDIA");
                _RSS_MEDIA = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RSS_MEDIA");
            }
        }
        private global::System.String _RSS_MEDIA;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String RSS_SPECIAL
        {
            get
            {
                return _RSS_SPECIAL;
            }
            set
            {
                this.ReportPropertyChanging("RSS_SPECIAL");
                _RSS_SPECIAL = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RSS_SPECIAL");
            }
        }
        private global::System.String _RSS_SPECIAL;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String RSS_COURSE
        {
            get
            {
                return _RSS_COURSE;
            }
            set
            {
                this.ReportPropertyChanging("RSS_COURSE");
                _RSS_COURSE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RSS_COURSE");
            }
        }
        private global::System.String _RSS_COURSE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String RSS_CATALOG
        {
            get
            {
                return _RSS_CATALOG;
            }
            set
            {
                this.ReportPropertyChanging("RSS_CATALOG");
                _RSS_CATALOG = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RSS_CATALOG");
            }
        }
        private global::System.String _RSS_CATALOG;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String SYN_SUCCESS
        {
            get
            {
                return _SYN_SUCCESS;
            }
            set
            {
                this.ReportPropertyChanging("SYN_SUCCESS");
                _SYN_SUCCESS = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SYN_SUCCESS");
            }
        }
        private global::System.String _SYN_SUCCESS;

        #endregion

    }

    #endregion

    
}
