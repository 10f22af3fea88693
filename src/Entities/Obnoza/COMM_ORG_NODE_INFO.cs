/*
 * Holds one row of the COMM_ORG_NODE_INFO entity type from ObnozaCenterModel as an Entity
 * Framework EntityObject, so an object context can track and persist it and data contracts can
 * serialize it. ORG_ID is the entity key and the only property declared non-nullable. The factory
 * sets ORG_ID, and every other property starts as null. Each setter wraps the store into its
 * backing field between ReportPropertyChanging and ReportPropertyChanged, naming its own property;
 * change tracking learns of edits this way. Strings pass through StructuralObject.SetValidValue
 * with a nullability flag, and the DateTime? properties use the overload without one.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Obnoza.FC.Entities.Obnoza
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_ORG_NODE_INFO")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class COMM_ORG_NODE_INFO : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new COMM_ORG_NODE_INFO object.
        /// </summary>
        /// <param name="oRG_ID">Initial value of the ORG_ID property.</param>
        public static COMM_ORG_NODE_INFO CreateCOMM_ORG_NODE_INFO(global::System.String oRG_ID)
        {
            // Uses the parameterless constructor and assigns only the key, through the ORG_ID
            // setter, so that setter's checks and change reports apply. A null oRG_ID equals the
            // field's initial null and returns early, so no check runs and the key stays null.
            COMM_ORG_NODE_INFO commOrgNodeInfo = new COMM_ORG_NODE_INFO();
            commOrgNodeInfo.ORG_ID = oRG_ID;
            return commOrgNodeInfo;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ORG_ID
        {
            get
            {
                // Returns the field as stored. Reads do no validation and no tracking.
                return _ORG_ID;
            }
            set
            {
                // String == compares contents, so reassigning an equal key returns before any
                // change is reported or any value is checked. This includes assigning null onto a
                // still-null field.
                if (_ORG_ID == value) return;
                // Reported before the field changes, so the tracker can read the old value. The
                // name passed must match the property's own name, because the name is how the
                // member is identified.
                this.ReportPropertyChanging("ORG_ID");
                // The false flag makes SetValidValue reject null with a ConstraintException. That
                // throw comes after ReportPropertyChanging but before the store and
                // ReportPropertyChanged, so the field keeps its old value.
                _ORG_ID = StructuralObject.SetValidValue(value, false);
                // Closes the pair opened above. Reporting only after the store lets listeners read
                // the new value.
                this.ReportPropertyChanged("ORG_ID");
            }
        }
        /// <summary>
        /// Backing field for the key. It is null on a new instance until ORG_ID is set.
        /// </summary>
        private global::System.String _ORG_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ORG_NAME
        {
            // ORG_NAME is not part of the entity key, so changing it does not alter the entity's
            // identity, only this property's value.
            get
            {
                return _ORG_NAME;
            }
            set
            {
                // Unlike ORG_ID, this setter has no equality short-circuit. Every assignment, even
                // of the current value, raises both change reports.
                this.ReportPropertyChanging("ORG_NAME");
                // The true flag accepts null, so this property and the string properties below can
                // be cleared by assigning null.
                _ORG_NAME = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ORG_NAME");
            }
        }
        /// <summary>
        /// The getter reads this field directly. DataMember sits on the property, so data-contract
        /// serialization goes through get and set rather than the field. IsReference on the class
        /// writes one copy of an instance that is referenced more than once.
        /// </summary>
        private global::System.String _ORG_NAME;
    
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
        public global::System.String SHORT_NAME
        {
            get
            {
                return _SHORT_NAME;
            }
            set
            {
                // SHORT_NAME and ORG_NAME are unrelated in code. Neither setter derives or updates
                // the other.
                this.ReportPropertyChanging("SHORT_NAME");
                _SHORT_NAME = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SHORT_NAME");
            }
        }
        private global::System.String _SHORT_NAME;
    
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
                // PASSWORD is stored exactly as assigned. The setter applies no transformation
                // beyond the nullability check.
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
        public global::System.String WEB_IP
        {
            get
            {
                return _WEB_IP;
            }
            set
            {
                // WEB_IP is a plain string, so no address format is checked here. Any text, an
                // empty string or null is accepted.
                this.ReportPropertyChanging("WEB_IP");
                _WEB_IP = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("WEB_IP");
            }
        }
        private global::System.String _WEB_IP;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String WEB_SITE
        {
            get
            {
                return _WEB_SITE;
            }
            set
            {
                // SetValidValue returns a non-null string unchanged, so an empty string is kept as
                // empty, distinct from null.
                this.ReportPropertyChanging("WEB_SITE");
                _WEB_SITE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("WEB_SITE");
            }
        }
        private global::System.String _WEB_SITE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String AREA
        {
            get
            {
                return _AREA;
            }
            set
            {
                this.ReportPropertyChanging("AREA");
                _AREA = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("AREA");
            }
        }
        private global::System.String _AREA;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String PROVINCE
        {
            get
            {
                return _PROVINCE;
            }
            set
            {
                // PROVINCE, CITY and AREA are independent properties. Setting one neither touches
                // nor validates the others.
                this.ReportPropertyChanging("PROVINCE");
                _PROVINCE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("PROVINCE");
            }
        }
        private global::System.String _PROVINCE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CITY
        {
            get
            {
                return _CITY;
            }
            set
            {
                this.ReportPropertyChanging("CITY");
                _CITY = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CITY");
            }
        }
        private global::System.String _CITY;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ORG_ADDR
        {
            get
            {
                return _ORG_ADDR;
            }
            set
            {
                this.ReportPropertyChanging("ORG_ADDR");
                _ORG_ADDR = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ORG_ADDR");
            }
        }
        private global::System.String _ORG_ADDR;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String FICTITIOUS_PERSON
        {
            get
            {
                return _FICTITIOUS_PERSON;
            }
            set
            {
                // Each property has its own Changing/Changed pair, so setting several properties
                // produces one pair per assignment, in assignment order.
                this.ReportPropertyChanging("FICTITIOUS_PERSON");
                _FICTITIOUS_PERSON = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("FICTITIOUS_PERSON");
            }
        }
        private global::System.String _FICTITIOUS_PERSON;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String LINKMAN
        {
            get
            {
                return _LINKMAN;
            }
            set
            {
                // LINKMAN and LINKMAN_ADDR are separate from ORG_ADDR. No setter copies one
                // address into another.
                this.ReportPropertyChanging("LINKMAN");
                _LINKMAN = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LINKMAN");
            }
        }
        private global::System.String _LINKMAN;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CELLPHONE
        {
            get
            {
                return _CELLPHONE;
            }
            set
            {
                this.ReportPropertyChanging("CELLPHONE");
                _CELLPHONE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CELLPHONE");
            }
        }
        private global::System.String _CELLPHONE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String TELEPHONE
        {
            get
            {
                return _TELEPHONE;
            }
            set
            {
                this.ReportPropertyChanging("TELEPHONE");
                _TELEPHONE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("TELEPHONE");
            }
        }
        private global::System.String _TELEPHONE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String FAXES
        {
            get
            {
                return _FAXES;
            }
            set
            {
                // FAXES, like TELEPHONE and CELLPHONE, is a string, so leading zeros and
                // separators in the value are kept as given.
                this.ReportPropertyChanging("FAXES");
                _FAXES = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("FAXES");
            }
        }
        private global::System.String _FAXES;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String MAIL
        {
            get
            {
                return _MAIL;
            }
            set
            {
                // MAIL is not checked for format. Any validation of its content has to happen
                // before assignment.
                this.ReportPropertyChanging("MAIL");
                _MAIL = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("MAIL");
            }
        }
        private global::System.String _MAIL;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String LINKMAN_ADDR
        {
            get
            {
                return _LINKMAN_ADDR;
            }
            set
            {
                this.ReportPropertyChanging("LINKMAN_ADDR");
                _LINKMAN_ADDR = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LINKMAN_ADDR");
            }
        }
        private global::System.String _LINKMAN_ADDR;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String POST_CODE
        {
            get
            {
                return _POST_CODE;
            }
            set
            {
                this.ReportPropertyChanging("POST_CODE");
                // POST_CODE is a string, not a number, so this setter applies no length or digit
                // rule.
                _POST_CODE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("POST_CODE");
            }
        }
        private global::System.String _POST_CODE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ORG_SYNO
        {
            get
            {
                return _ORG_SYNO;
            }
            set
            {
                this.ReportPropertyChanging("ORG_SYNO");
                _ORG_SYNO = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ORG_SYNO");
            }
        }
        private global::System.String _ORG_SYNO;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String RESOURCE_SURVEY
        {
            get
            {
                return _RESOURCE_SURVEY;
            }
            set
            {
                this.ReportPropertyChanging("RESOURCE_SURVEY");
                // RESOURCE_SURVEY is an ordinary nullable string. This class applies no length
                // limit, whatever the column allows.
                _RESOURCE_SURVEY = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("RESOURCE_SURVEY");
            }
        }
        private global::System.String _RESOURCE_SURVEY;
    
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
                // LOCKED_IF is a string, not a bool. Which values mark which states is decided
                // outside this class.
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
        public Nullable<global::System.DateTime> APPLY_DATE
        {
            get
            {
                // Returns the nullable value. HasValue is false when no date has been stored.
                return _APPLY_DATE;
            }
            set
            {
                this.ReportPropertyChanging("APPLY_DATE");
                // Nullable<DateTime> uses the SetValidValue overload without a nullability flag,
                // so null is accepted and stored.
                _APPLY_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("APPLY_DATE");
            }
        }
        private Nullable<global::System.DateTime> _APPLY_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> END_DATE
        {
            get
            {
                return _END_DATE;
            }
            set
            {
                this.ReportPropertyChanging("END_DATE");
                // END_DATE is set independently of APPLY_DATE. The class keeps no ordering between
                // the two.
                _END_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("END_DATE");
            }
        }
        private Nullable<global::System.DateTime> _END_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ORG_TYPE
        {
            get
            {
                return _ORG_TYPE;
            }
            set
            {
                this.ReportPropertyChanging("ORG_TYPE");
                // ORG_TYPE, like STATE below, is a free string. No set of allowed values is
                // enforced here.
                _ORG_TYPE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ORG_TYPE");
            }
        }
        private global::System.String _ORG_TYPE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String STATE
        {
            get
            {
                return _STATE;
            }
            set
            {
                this.ReportPropertyChanging("STATE");
                // Changing STATE raises the same two reports as any other property. Nothing here
                // reacts to particular state values.
                _STATE = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("STATE");
            }
        }
        private global::System.String _STATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> EDIT_DATE
        {
            get
            {
                return _EDIT_DATE;
            }
            set
            {
                this.ReportPropertyChanging("EDIT_DATE");
                // No other setter refreshes EDIT_DATE. Changing other properties leaves it
                // unchanged unless the caller assigns it too.
                _EDIT_DATE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("EDIT_DATE");
            }
        }
        private Nullable<global::System.DateTime> _EDIT_DATE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String SYNCHRONOUS_IP
        {
            get
            {
                return _SYNCHRONOUS_IP;
            }
            set
            {
                this.ReportPropertyChanging("SYNCHRONOUS_IP");
                // SYNCHRONOUS_IP and SYNCHRONOUS_PORT are assigned separately, so between the two
                // assignments one is updated and the other is not.
                _SYNCHRONOUS_IP = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SYNCHRONOUS_IP");
            }
        }
        private global::System.String _SYNCHRONOUS_IP;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String SYNCHRONOUS_PORT
        {
            get
            {
                return _SYNCHRONOUS_PORT;
            }
            set
            {
                this.ReportPropertyChanging("SYNCHRONOUS_PORT");
                // SYNCHRONOUS_PORT is a string, so a port number is kept as text and no numeric
                // range is checked.
                _SYNCHRONOUS_PORT = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("SYNCHRONOUS_PORT");
            }
        }
        private global::System.String _SYNCHRONOUS_PORT;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String PUBLISH_WCF
        {
            get
            {
                return _PUBLISH_WCF;
            }
            set
            {
                this.ReportPropertyChanging("PUBLISH_WCF");
                _PUBLISH_WCF = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("PUBLISH_WCF");
            }
        }
        private global::System.String _PUBLISH_WCF;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String WSS_ID
        {
            get
            {
                return _WSS_ID;
            }
            set
            {
                this.ReportPropertyChanging("WSS_ID");
                // WSS_ID and WSS_PWD are separate nullable strings. Nothing here requires both to
                // be set or both to be empty.
                _WSS_ID = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("WSS_ID");
            }
        }
        private global::System.String _WSS_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String WSS_PWD
        {
            get
            {
                return _WSS_PWD;
            }
            set
            {
                this.ReportPropertyChanging("WSS_PWD");
                // Each setter passes its name as a literal string. Renaming a property without
                // changing this literal would leave its reports naming a different member.
                _WSS_PWD = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("WSS_PWD");
            }
        }
        private global::System.String _WSS_PWD;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> ONLINE_IF
        {
            get
            {
                return _ONLINE_IF;
            }
            set
            {
                this.ReportPropertyChanging("ONLINE_IF");
                // ONLINE_IF holds a nullable DateTime rather than a string like LOCKED_IF, so it
                // also goes through the overload without a nullability flag.
                _ONLINE_IF = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ONLINE_IF");
            }
        }
        /// <summary>
        /// Last backing field. Every backing field in this class is private and is reached only
        /// through its property.
        /// </summary>
        private Nullable<global::System.DateTime> _ONLINE_IF;

        #endregion

    }

    #endregion

    
}
