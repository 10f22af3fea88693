#pragma warning disable 1591

using System.Data.Objects.DataClasses;

namespace Obnoza.FC.Entities.Obnoza
{
    #region 实体

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_RES_CLASS")]
    [global::System.Serializable()]
    public partial class COMM_RES_CLASS : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region 工厂方法
    
        /// <summary>
        /// 创建新的 COMM_RES_CLASS 对象。
        /// </summary>
        /// <param name="cLASS_ID">CLASS_ID 属性的初始值。</param>
        public static COMM_RES_CLASS CreateCOMM_RES_CLASS(global::System.String cLASS_ID)
        {
            return new COMM_RES_CLASS
            {
                CLASS_ID = cLASS_ID
            };
        }

        #endregion
        #region 基元属性

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CLASS_ID
        {
            get
            {
                return _CLASS_ID;
            }
            set
            {
                if (_CLASS_ID == value) return;
                OnCLASS_IDChanging(value);
                ReportPropertyChanging("CLASS_ID");
                _CLASS_ID = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CLASS_ID");
                OnCLASS_IDChanged();
            }
        }
        private global::System.String _CLASS_ID;
        partial void OnCLASS_IDChanging(global::System.String value);
        partial void OnCLASS_IDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CLASS_NAME
        {
            get
            {
                return _CLASS_NAME;
            }
            set
            {
                OnCLASS_NAMEChanging(value);
                ReportPropertyChanging("CLASS_NAME");
                _CLASS_NAME = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CLASS_NAME");
                OnCLASS_NAMEChanged();
            }
        }
        private global::System.String _CLASS_NAME;
        partial void OnCLASS_NAMEChanging(global::System.String value);
        partial void OnCLASS_NAMEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CLASS_PID
        {
            get
            {
                return _CLASS_PID;
            }
            set
            {
                OnCLASS_PIDChanging(value);
                ReportPropertyChanging("CLASS_PID");
                _CLASS_PID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CLASS_PID");
                OnCLASS_PIDChanged();
            }
        }
        private global::System.String _CLASS_PID;
        partial void OnCLASS_PIDChanging(global::System.String value);
        partial void OnCLASS_PIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> CREATE_TIME
        {
            get
            {
                return _CREATE_TIME;
            }
            set
            {
                OnCREATE_TIMEChanging(value);
                ReportPropertyChanging("CREATE_TIME");
                _CREATE_TIME = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CREATE_TIME");
                OnCREATE_TIMEChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _CREATE_TIME;
        partial void OnCREATE_TIMEChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnCREATE_TIMEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CREATEOR
        {
            get
            {
                return _CREATEOR;
            }
            set
            {
                OnCREATEORChanging(value);
                ReportPropertyChanging("CREATEOR");
                _CREATEOR = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CREATEOR");
                OnCREATEORChanged();
            }
        }
        private global::System.String _CREATEOR;
        partial void OnCREATEORChanging(global::System.String value);
        partial void OnCREATEORChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> EDIT_TIME
        {
            get
            {
                return _EDIT_TIME;
            }
            set
            {
                OnEDIT_TIMEChanging(value);
                ReportPropertyChanging("EDIT_TIME");
                _EDIT_TIME = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("EDIT_TIME");
                OnEDIT_TIMEChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _EDIT_TIME;
        partial void OnEDIT_TIMEChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnEDIT_TIMEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String EDITOR
        {
            get
            {
                return _EDITOR;
            }
            set
            {
                OnEDITORChanging(value);
                ReportPropertyChanging("EDITOR");
                _EDITOR = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("EDITOR");
                OnEDITORChanged();
            }
        }
        private global::System.String _EDITOR;
        partial void OnEDITORChanging(global::System.String value);
        partial void OnEDITORChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> SHOW_ORDER
        {
            get
            {
                return _SHOW_ORDER;
            }
            set
            {
                OnSHOW_ORDERChanging(value);
                ReportPropertyChanging("SHOW_ORDER");
                _SHOW_ORDER = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SHOW_ORDER");
                OnSHOW_ORDERChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _SHOW_ORDER;
        partial void OnSHOW_ORDERChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnSHOW_ORDERChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> CLICK_NUM
        {
            get
            {
                return _CLICK_NUM;
            }
            set
            {
                OnCLICK_NUMChanging(value);
                ReportPropertyChanging("CLICK_NUM");
                _CLICK_NUM = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CLICK_NUM");
                OnCLICK_NUMChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _CLICK_NUM;
        partial void OnCLICK_NUMChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnCLICK_NUMChanged();
    
        #endregion
    }

    #endregion
}
