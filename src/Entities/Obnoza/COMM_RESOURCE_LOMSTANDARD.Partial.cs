/*
 * Entity Framework entity class for the COMM_RESOURCE_LOMSTANDARD set, keyed by an integer, with
 * nullable string, boolean and integer columns. As in the other entity, each setter wraps its
 * store in ReportPropertyChanging and ReportPropertyChanged so an attached ObjectContext records
 * the edit, and only the key setter ignores an assignment equal to the current value. The factory
 * sets the key alone; every other property starts null until assigned. PLOMID has the same integer
 * type as the key, but no relation between the two is declared in this class.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Obnoza.FC.Entities.Obnoza
{ 
    #region Simple Properties
    
    /// <summary>
    /// Maps this class to the COMM_RESOURCE_LOMSTANDARD entity in the ObnozaCenterModel
    /// conceptual model; the attribute names must match the model, or Entity Framework cannot bind
    /// the type at runtime.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_RESOURCE_LOMSTANDARD")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class COMM_RESOURCE_LOMSTANDARD : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new COMM_RESOURCE_LOMSTANDARD object.
        /// </summary>
        /// <param name="lOMID">Initial value of the LOMID property.</param>
        public static COMM_RESOURCE_LOMSTANDARD CreateCOMM_RESOURCE_LOMSTANDARD(global::System.Int32 lOMID)
        {
            // The key field starts at default(int), which is 0, while every other column starts
            // null.
            COMM_RESOURCE_LOMSTANDARD comm_RESOURCE_LOMSTANDARD = new COMM_RESOURCE_LOMSTANDARD();
            // For lOMID 0 the setter's equality check returns at once, since the field already
            // holds 0, so no notifications are raised; for 7 both notifications fire and the key
            // becomes 7.
            comm_RESOURCE_LOMSTANDARD.LOMID = lOMID;
            return comm_RESOURCE_LOMSTANDARD;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// The key is a non-nullable Int32, and two tracked instances with the same LOMID conflict
        /// in one context.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 LOMID
        {
            get
            {
                return _LOMID;
            }
            set
            {
                // Skipping equal values avoids the exception Entity Framework raises when the key
                // of an attached entity changes; setting 5 on an entity already holding 5 does
                // nothing at all.
                if (_LOMID == value) return;
                ReportPropertyChanging("LOMID");
                // The Int32 overload returns the value unchanged; the type cannot hold null, so
                // there is nothing to reject.
                _LOMID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LOMID");
            }
        }
        /// <summary>
        /// Change the key only through the property; a direct field write skips tracking and leaves
        /// the context's key out of step with the object.
        /// </summary>
        private global::System.Int32 _LOMID;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String NODEENNAME
        {
            get
            {
                return _NODEENNAME;
            }
            set
            {
                ReportPropertyChanging("NODEENNAME");
                _NODEENNAME = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NODEENNAME");
            }
        }
        private global::System.String _NODEENNAME;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String NODEZHNAME
        {
            get
            {
                return _NODEZHNAME;
            }
            set
            {
                ReportPropertyChanging("NODEZHNAME");
                _NODEZHNAME = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NODEZHNAME");
            }
        }
        private global::System.String _NODEZHNAME;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String XMLTAG
        {
            get
            {
                return _XMLTAG;
            }
            set
            {
                ReportPropertyChanging("XMLTAG");
                _XMLTAG = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("XMLTAG");
            }
        }
        private global::System.String _XMLTAG;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> RESTRICTION
        {
            get
            {
                return _RESTRICTION;
            }
            set
            {
                ReportPropertyChanging("RESTRICTION");
                // Three states are possible, true, false and null, and null is stored as is, so
                // readers must handle it separately from false.
                _RESTRICTION = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RESTRICTION");
            }
        }
        private Nullable<global::System.Boolean> _RESTRICTION;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> SIZE
        {
            get
            {
                return _SIZE;
            }
            set
            {
                ReportPropertyChanging("SIZE");
                // Any Int32 or null passes, negative values included; no range check is made.
                _SIZE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SIZE");
            }
        }
        private Nullable<global::System.Int32> _SIZE;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String DATATYPE
        {
            get
            {
                return _DATATYPE;
            }
            set
            {
                ReportPropertyChanging("DATATYPE");
                _DATATYPE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DATATYPE");
            }
        }
        private global::System.String _DATATYPE;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> PLOMID
        {
            get
            {
                return _PLOMID;
            }
            set
            {
                ReportPropertyChanging("PLOMID");
                // Nothing here checks that a non-null PLOMID matches the LOMID of an existing
                // object.
                _PLOMID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PLOMID");
            }
        }
        private Nullable<global::System.Int32> _PLOMID;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> ISDEFAULT
        {
            get
            {
                return _ISDEFAULT;
            }
            set
            {
                // The property is an integer, not a boolean, and any Int32 or null is stored as
                // given.
                ReportPropertyChanging("ISDEFAULT");
                _ISDEFAULT = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ISDEFAULT");
            }
        }
        private Nullable<global::System.Int32> _ISDEFAULT;

        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String DESCRIPTION
        {
            get
            {
                return _DESCRIPTION;
            }
            set
            {
                ReportPropertyChanging("DESCRIPTION");
                _DESCRIPTION = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DESCRIPTION");
            }
        }
        private global::System.String _DESCRIPTION;

        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String XMLTYPE
        {
            get
            {
                return _XMLTYPE;
            }
            set
            {
                // Like every non-key setter, this reports a change even when the new value equals
                // the old one.
                ReportPropertyChanging("XMLTYPE");
                _XMLTYPE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("XMLTYPE");
            }
        }
        private global::System.String _XMLTYPE;
    
        #endregion
    
    }

    #endregion
    
}
