/*
 * Entity Framework entity class holding one row of the COMM_CODING_SORT_DETAIL entity set, keyed
 * by a string, with further nullable string, date and integer columns. Every setter wraps its
 * store between ReportPropertyChanging and ReportPropertyChanged, so an ObjectContext that tracks
 * the object records the edit and can later write it back. Only the key setter skips an assignment
 * equal to the current value; every other setter reports a change even when nothing differs. The
 * factory method assigns the key first, and the other properties stay null until set.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Obnoza.FC.Entities.Obnoza
{ 
    #region Simple Properties
    
    /// <summary>
    /// The attribute names bind this class to the model entity by name. DataContract with
    /// IsReference serializes a shared instance once and allows reference cycles, and Serializable
    /// lets the binary formatter handle the type.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_CODING_SORT_DETAIL")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class COMM_CODING_SORT_DETAIL : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new COMM_CODING_SORT_DETAIL object.
        /// </summary>
        /// <param name="cODING_SORT_DETAIL">Initial value of the CODING_SORT_DETAIL property.</param>
        public static COMM_CODING_SORT_DETAIL CreateCOMM_CODING_SORT_DETAIL(global::System.String cODING_SORT_DETAIL)
        {
            // The new object has every column null, including the key, until the next line assigns
            // it.
            COMM_CODING_SORT_DETAIL comm_CODING_SORT_DETAIL = new COMM_CODING_SORT_DETAIL();
            // Assigning through the property rather than the field runs SetValidValue with nulls
            // disallowed, so a null argument throws ConstraintException here and no object is
            // returned.
            comm_CODING_SORT_DETAIL.CODING_SORT_DETAIL = cODING_SORT_DETAIL;
            return comm_CODING_SORT_DETAIL;
        }

        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// Entity Framework identifies the object in its context by this value, so two tracked
        /// instances holding the same string conflict.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CODING_SORT_DETAIL
        {
            get
            {
                return _CODING_SORT_DETAIL;
            }
            set
            {
                // The early return matters because Entity Framework rejects a key change on an
                // attached entity inside ReportPropertyChanging; re-assigning the same key would
                // otherwise throw. Strings compare by value, so a new "A" assigned over "A" also
                // returns here.
                if (_CODING_SORT_DETAIL == value) return;
                ReportPropertyChanging("CODING_SORT_DETAIL");
                // Passing false makes SetValidValue throw ConstraintException on null; by then the
                // changing notification has already gone out but the changed one never follows,
                // and the field keeps its old value.
                _CODING_SORT_DETAIL = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CODING_SORT_DETAIL");
            }
        }
        /// <summary>
        /// Write only through the property; setting the field directly bypasses change tracking,
        /// and the edit would not be saved.
        /// </summary>
        private global::System.String _CODING_SORT_DETAIL;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CODING_SORT_ID
        {
            get
            {
                return _CODING_SORT_ID;
            }
            set
            {
                // With no equality check, assigning the current value still raises both
                // notifications to the change tracker.
                ReportPropertyChanging("CODING_SORT_ID");
                // Passing true lets null through, so the column can be cleared; every nullable
                // string property below follows the same rule.
                _CODING_SORT_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CODING_SORT_ID");
            }
        }
        private global::System.String _CODING_SORT_ID;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CODING_SORT_NAME
        {
            get
            {
                return _CODING_SORT_NAME;
            }
            set
            {
                ReportPropertyChanging("CODING_SORT_NAME");
                _CODING_SORT_NAME = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CODING_SORT_NAME");
            }
        }
        private global::System.String _CODING_SORT_NAME;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String FATHER_SORT_DETAIL
        {
            get
            {
                return _FATHER_SORT_DETAIL;
            }
            set
            {
                ReportPropertyChanging("FATHER_SORT_DETAIL");
                // Holds a plain string; no navigation property or constraint is declared in this
                // class, so nothing here checks that it matches any existing CODING_SORT_DETAIL.
                _FATHER_SORT_DETAIL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("FATHER_SORT_DETAIL");
            }
        }
        private global::System.String _FATHER_SORT_DETAIL;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CREATE_ID
        {
            get
            {
                return _CREATE_ID;
            }
            set
            {
                ReportPropertyChanging("CREATE_ID");
                _CREATE_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CREATE_ID");
            }
        }
        private global::System.String _CREATE_ID;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String CREATOR
        {
            get
            {
                return _CREATOR;
            }
            set
            {
                ReportPropertyChanging("CREATOR");
                _CREATOR = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CREATOR");
            }
        }
        private global::System.String _CREATOR;
        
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
                ReportPropertyChanging("CREATE_DATE");
                // The nullable DateTime overload stores the value as given, null included.
                _CREATE_DATE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CREATE_DATE");
            }
        }
        private Nullable<global::System.DateTime> _CREATE_DATE;
        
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
                ReportPropertyChanging("MODIFY_DATE");
                _MODIFY_DATE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MODIFY_DATE");
            }
        }
        private Nullable<global::System.DateTime> _MODIFY_DATE;
        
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
                ReportPropertyChanging("LOCKED_IF");
                _LOCKED_IF = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LOCKED_IF");
            }
        }
        private global::System.String _LOCKED_IF;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String DETAIL_EXPLAIN
        {
            get
            {
                return _DETAIL_EXPLAIN;
            }
            set
            {
                ReportPropertyChanging("DETAIL_EXPLAIN");
                _DETAIL_EXPLAIN = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DETAIL_EXPLAIN");
            }
        }
        private global::System.String _DETAIL_EXPLAIN;
        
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
                ReportPropertyChanging("SEND_INDICATE");
                _SEND_INDICATE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("SEND_INDICATE");
            }
        }
        private global::System.String _SEND_INDICATE;
        
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> DEPTH
        {
            get
            {
                return _DEPTH;
            }
            set
            {
                ReportPropertyChanging("DEPTH");
                // Any Int32 or null is accepted; no range or sign check is made here.
                _DEPTH = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DEPTH");
            }
        }
        private Nullable<global::System.Int32> _DEPTH;
    
        #endregion
    
    }

    #endregion
    
}
