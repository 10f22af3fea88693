#pragma warning disable 1591

using System.Data.Objects.DataClasses;

namespace Obnoza.FC.Entities.Obnoza
{
    #region 实体

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_MEDIA_INFO")]
    [global::System.Serializable()]
    public partial class COMM_MEDIA_INFO : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region 工厂方法
    
        /// <summary>
        /// 创建新的 COMM_MEDIA_INFO 对象。
        /// </summary>
        /// <param name="mEDIA_ID">MEDIA_ID 属性的初始值。</param>
        public static COMM_MEDIA_INFO CreateCOMM_MEDIA_INFO(global::System.String mEDIA_ID)
        {
            return new COMM_MEDIA_INFO
            {
                MEDIA_ID = mEDIA_ID
            };
        }

        #endregion
        #region 基元属性

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_ID
        {
            get
            {
                return _MEDIA_ID;
            }
            set
            {
                if (_MEDIA_ID == value) return;
                OnMEDIA_IDChanging(value);
                ReportPropertyChanging("MEDIA_ID");
                _MEDIA_ID = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("MEDIA_ID");
                OnMEDIA_IDChanged();
            }
        }
        private global::System.String _MEDIA_ID;
        partial void OnMEDIA_IDChanging(global::System.String value);
        partial void OnMEDIA_IDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String RESOURCE_NAME
        {
            get
            {
                return _RESOURCE_NAME;
            }
            set
            {
                OnRESOURCE_NAMEChanging(value);
                ReportPropertyChanging("RESOURCE_NAME");
                _RESOURCE_NAME = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("RESOURCE_NAME");
                OnRESOURCE_NAMEChanged();
            }
        }
        private global::System.String _RESOURCE_NAME;
        partial void OnRESOURCE_NAMEChanging(global::System.String value);
        partial void OnRESOURCE_NAMEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_KEY
        {
            get
            {
                return _MEDIA_KEY;
            }
            set
            {
                OnMEDIA_KEYChanging(value);
                ReportPropertyChanging("MEDIA_KEY");
                _MEDIA_KEY = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_KEY");
                OnMEDIA_KEYChanged();
            }
        }
        private global::System.String _MEDIA_KEY;
        partial void OnMEDIA_KEYChanging(global::System.String value);
        partial void OnMEDIA_KEYChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_TYPE
        {
            get
            {
                return _MEDIA_TYPE;
            }
            set
            {
                OnMEDIA_TYPEChanging(value);
                ReportPropertyChanging("MEDIA_TYPE");
                _MEDIA_TYPE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_TYPE");
                OnMEDIA_TYPEChanged();
            }
        }
        private global::System.String _MEDIA_TYPE;
        partial void OnMEDIA_TYPEChanging(global::System.String value);
        partial void OnMEDIA_TYPEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String OBJECT_APPLY
        {
            get
            {
                return _OBJECT_APPLY;
            }
            set
            {
                OnOBJECT_APPLYChanging(value);
                ReportPropertyChanging("OBJECT_APPLY");
                _OBJECT_APPLY = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("OBJECT_APPLY");
                OnOBJECT_APPLYChanged();
            }
        }
        private global::System.String _OBJECT_APPLY;
        partial void OnOBJECT_APPLYChanging(global::System.String value);
        partial void OnOBJECT_APPLYChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String RESOURCE_DES
        {
            get
            {
                return _RESOURCE_DES;
            }
            set
            {
                OnRESOURCE_DESChanging(value);
                ReportPropertyChanging("RESOURCE_DES");
                _RESOURCE_DES = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("RESOURCE_DES");
                OnRESOURCE_DESChanged();
            }
        }
        private global::System.String _RESOURCE_DES;
        partial void OnRESOURCE_DESChanging(global::System.String value);
        partial void OnRESOURCE_DESChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String AUDIT_STATE
        {
            get
            {
                return _AUDIT_STATE;
            }
            set
            {
                OnAUDIT_STATEChanging(value);
                ReportPropertyChanging("AUDIT_STATE");
                _AUDIT_STATE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("AUDIT_STATE");
                OnAUDIT_STATEChanged();
            }
        }
        private global::System.String _AUDIT_STATE;
        partial void OnAUDIT_STATEChanging(global::System.String value);
        partial void OnAUDIT_STATEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LIMIT_PLY
        {
            get
            {
                return _LIMIT_PLY;
            }
            set
            {
                OnLIMIT_PLYChanging(value);
                ReportPropertyChanging("LIMIT_PLY");
                _LIMIT_PLY = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LIMIT_PLY");
                OnLIMIT_PLYChanged();
            }
        }
        private global::System.String _LIMIT_PLY;
        partial void OnLIMIT_PLYChanging(global::System.String value);
        partial void OnLIMIT_PLYChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_SOURCE
        {
            get
            {
                return _MEDIA_SOURCE;
            }
            set
            {
                OnMEDIA_SOURCEChanging(value);
                ReportPropertyChanging("MEDIA_SOURCE");
                _MEDIA_SOURCE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_SOURCE");
                OnMEDIA_SOURCEChanged();
            }
        }
        private global::System.String _MEDIA_SOURCE;
        partial void OnMEDIA_SOURCEChanging(global::System.String value);
        partial void OnMEDIA_SOURCEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CHARGE_IF
        {
            get
            {
                return _CHARGE_IF;
            }
            set
            {
                OnCHARGE_IFChanging(value);
                ReportPropertyChanging("CHARGE_IF");
                _CHARGE_IF = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CHARGE_IF");
                OnCHARGE_IFChanged();
            }
        }
        private global::System.String _CHARGE_IF;
        partial void OnCHARGE_IFChanging(global::System.String value);
        partial void OnCHARGE_IFChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String RIGHT_DEPICT
        {
            get
            {
                return _RIGHT_DEPICT;
            }
            set
            {
                OnRIGHT_DEPICTChanging(value);
                ReportPropertyChanging("RIGHT_DEPICT");
                _RIGHT_DEPICT = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("RIGHT_DEPICT");
                OnRIGHT_DEPICTChanged();
            }
        }
        private global::System.String _RIGHT_DEPICT;
        partial void OnRIGHT_DEPICTChanging(global::System.String value);
        partial void OnRIGHT_DEPICTChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CC_CODE
        {
            get
            {
                return _CC_CODE;
            }
            set
            {
                OnCC_CODEChanging(value);
                ReportPropertyChanging("CC_CODE");
                _CC_CODE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CC_CODE");
                OnCC_CODEChanged();
            }
        }
        private global::System.String _CC_CODE;
        partial void OnCC_CODEChanging(global::System.String value);
        partial void OnCC_CODEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CREATOR
        {
            get
            {
                return _CREATOR;
            }
            set
            {
                OnCREATORChanging(value);
                ReportPropertyChanging("CREATOR");
                _CREATOR = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CREATOR");
                OnCREATORChanged();
            }
        }
        private global::System.String _CREATOR;
        partial void OnCREATORChanging(global::System.String value);
        partial void OnCREATORChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CREATOR_ID
        {
            get
            {
                return _CREATOR_ID;
            }
            set
            {
                OnCREATOR_IDChanging(value);
                ReportPropertyChanging("CREATOR_ID");
                _CREATOR_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CREATOR_ID");
                OnCREATOR_IDChanged();
            }
        }
        private global::System.String _CREATOR_ID;
        partial void OnCREATOR_IDChanging(global::System.String value);
        partial void OnCREATOR_IDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> CREATE_DATE
        {
            get
            {
                return _CREATE_DATE;
            }
            set
            {
                OnCREATE_DATEChanging(value);
                ReportPropertyChanging("CREATE_DATE");
                _CREATE_DATE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CREATE_DATE");
                OnCREATE_DATEChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _CREATE_DATE;
        partial void OnCREATE_DATEChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnCREATE_DATEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> MODIFY_DATE
        {
            get
            {
                return _MODIFY_DATE;
            }
            set
            {
                OnMODIFY_DATEChanging(value);
                ReportPropertyChanging("MODIFY_DATE");
                _MODIFY_DATE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MODIFY_DATE");
                OnMODIFY_DATEChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _MODIFY_DATE;
        partial void OnMODIFY_DATEChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnMODIFY_DATEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LOCKED_IF
        {
            get
            {
                return _LOCKED_IF;
            }
            set
            {
                OnLOCKED_IFChanging(value);
                ReportPropertyChanging("LOCKED_IF");
                _LOCKED_IF = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LOCKED_IF");
                OnLOCKED_IFChanged();
            }
        }
        private global::System.String _LOCKED_IF;
        partial void OnLOCKED_IFChanging(global::System.String value);
        partial void OnLOCKED_IFChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String SEND_INDICATE
        {
            get
            {
                return _SEND_INDICATE;
            }
            set
            {
                OnSEND_INDICATEChanging(value);
                ReportPropertyChanging("SEND_INDICATE");
                _SEND_INDICATE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("SEND_INDICATE");
                OnSEND_INDICATEChanged();
            }
        }
        private global::System.String _SEND_INDICATE;
        partial void OnSEND_INDICATEChanging(global::System.String value);
        partial void OnSEND_INDICATEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String PURVIEW_VERIFY
        {
            get
            {
                return _PURVIEW_VERIFY;
            }
            set
            {
                OnPURVIEW_VERIFYChanging(value);
                ReportPropertyChanging("PURVIEW_VERIFY");
                _PURVIEW_VERIFY = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PURVIEW_VERIFY");
                OnPURVIEW_VERIFYChanged();
            }
        }
        private global::System.String _PURVIEW_VERIFY;
        partial void OnPURVIEW_VERIFYChanging(global::System.String value);
        partial void OnPURVIEW_VERIFYChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String COMMEND_STATE
        {
            get
            {
                return _COMMEND_STATE;
            }
            set
            {
                OnCOMMEND_STATEChanging(value);
                ReportPropertyChanging("COMMEND_STATE");
                _COMMEND_STATE = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("COMMEND_STATE");
                OnCOMMEND_STATEChanged();
            }
        }
        private global::System.String _COMMEND_STATE;
        partial void OnCOMMEND_STATEChanging(global::System.String value);
        partial void OnCOMMEND_STATEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LEARN_SERVERID
        {
            get
            {
                return _LEARN_SERVERID;
            }
            set
            {
                OnLEARN_SERVERIDChanging(value);
                ReportPropertyChanging("LEARN_SERVERID");
                _LEARN_SERVERID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LEARN_SERVERID");
                OnLEARN_SERVERIDChanged();
            }
        }
        private global::System.String _LEARN_SERVERID;
        partial void OnLEARN_SERVERIDChanging(global::System.String value);
        partial void OnLEARN_SERVERIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LEARN_URL
        {
            get
            {
                return _LEARN_URL;
            }
            set
            {
                OnLEARN_URLChanging(value);
                ReportPropertyChanging("LEARN_URL");
                _LEARN_URL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LEARN_URL");
                OnLEARN_URLChanged();
            }
        }
        private global::System.String _LEARN_URL;
        partial void OnLEARN_URLChanging(global::System.String value);
        partial void OnLEARN_URLChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Decimal> RESOURCE_VALUE
        {
            get
            {
                return _RESOURCE_VALUE;
            }
            set
            {
                OnRESOURCE_VALUEChanging(value);
                ReportPropertyChanging("RESOURCE_VALUE");
                _RESOURCE_VALUE = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RESOURCE_VALUE");
                OnRESOURCE_VALUEChanged();
            }
        }
        private global::System.Nullable<global::System.Decimal> _RESOURCE_VALUE;
        partial void OnRESOURCE_VALUEChanging(global::System.Nullable<global::System.Decimal> value);
        partial void OnRESOURCE_VALUEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DIMEN_CLASS
        {
            get
            {
                return _DIMEN_CLASS;
            }
            set
            {
                OnDIMEN_CLASSChanging(value);
                ReportPropertyChanging("DIMEN_CLASS");
                _DIMEN_CLASS = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DIMEN_CLASS");
                OnDIMEN_CLASSChanged();
            }
        }
        private global::System.String _DIMEN_CLASS;
        partial void OnDIMEN_CLASSChanging(global::System.String value);
        partial void OnDIMEN_CLASSChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ORG_ID
        {
            get
            {
                return _ORG_ID;
            }
            set
            {
                OnORG_IDChanging(value);
                ReportPropertyChanging("ORG_ID");
                _ORG_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ORG_ID");
                OnORG_IDChanged();
            }
        }
        private global::System.String _ORG_ID;
        partial void OnORG_IDChanging(global::System.String value);
        partial void OnORG_IDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MD5
        {
            get
            {
                return _MD5;
            }
            set
            {
                OnMD5Changing(value);
                ReportPropertyChanging("MD5");
                _MD5 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MD5");
                OnMD5Changed();
            }
        }
        private global::System.String _MD5;
        partial void OnMD5Changing(global::System.String value);
        partial void OnMD5Changed();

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

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String STORAGE_SERVERID
        {
            get
            {
                return _STORAGE_SERVERID;
            }
            set
            {
                OnSTORAGE_SERVERIDChanging(value);
                ReportPropertyChanging("STORAGE_SERVERID");
                _STORAGE_SERVERID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("STORAGE_SERVERID");
                OnSTORAGE_SERVERIDChanged();
            }
        }
        private global::System.String _STORAGE_SERVERID;
        partial void OnSTORAGE_SERVERIDChanging(global::System.String value);
        partial void OnSTORAGE_SERVERIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String RESOURCE_URL
        {
            get
            {
                return _RESOURCE_URL;
            }
            set
            {
                OnRESOURCE_URLChanging(value);
                ReportPropertyChanging("RESOURCE_URL");
                _RESOURCE_URL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("RESOURCE_URL");
                OnRESOURCE_URLChanged();
            }
        }
        private global::System.String _RESOURCE_URL;
        partial void OnRESOURCE_URLChanging(global::System.String value);
        partial void OnRESOURCE_URLChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MAP_SERVERID
        {
            get
            {
                return _MAP_SERVERID;
            }
            set
            {
                OnMAP_SERVERIDChanging(value);
                ReportPropertyChanging("MAP_SERVERID");
                _MAP_SERVERID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MAP_SERVERID");
                OnMAP_SERVERIDChanged();
            }
        }
        private global::System.String _MAP_SERVERID;
        partial void OnMAP_SERVERIDChanging(global::System.String value);
        partial void OnMAP_SERVERIDChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MAP_URL
        {
            get
            {
                return _MAP_URL;
            }
            set
            {
                OnMAP_URLChanging(value);
                ReportPropertyChanging("MAP_URL");
                _MAP_URL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MAP_URL");
                OnMAP_URLChanged();
            }
        }
        private global::System.String _MAP_URL;
        partial void OnMAP_URLChanging(global::System.String value);
        partial void OnMAP_URLChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_TYPE2
        {
            get
            {
                return _MEDIA_TYPE2;
            }
            set
            {
                OnMEDIA_TYPE2Changing(value);
                ReportPropertyChanging("MEDIA_TYPE2");
                _MEDIA_TYPE2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_TYPE2");
                OnMEDIA_TYPE2Changed();
            }
        }
        private global::System.String _MEDIA_TYPE2;
        partial void OnMEDIA_TYPE2Changing(global::System.String value);
        partial void OnMEDIA_TYPE2Changed();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_TYPE3
        {
            get
            {
                return _MEDIA_TYPE3;
            }
            set
            {
                OnMEDIA_TYPE3Changing(value);
                ReportPropertyChanging("MEDIA_TYPE3");
                _MEDIA_TYPE3 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_TYPE3");
                OnMEDIA_TYPE3Changed();
            }
        }
        private global::System.String _MEDIA_TYPE3;
        partial void OnMEDIA_TYPE3Changing(global::System.String value);
        partial void OnMEDIA_TYPE3Changed();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> RESOURCE_SUM
        {
            get
            {
                return _RESOURCE_SUM;
            }
            set
            {
                OnRESOURCE_SUMChanging(value);
                ReportPropertyChanging("RESOURCE_SUM");
                _RESOURCE_SUM = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RESOURCE_SUM");
                OnRESOURCE_SUMChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _RESOURCE_SUM;
        partial void OnRESOURCE_SUMChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnRESOURCE_SUMChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> AUDITN_TIME
        {
            get
            {
                return _AUDITN_TIME;
            }
            set
            {
                OnAUDITN_TIMEChanging(value);
                ReportPropertyChanging("AUDITN_TIME");
                _AUDITN_TIME = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AUDITN_TIME");
                OnAUDITN_TIMEChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _AUDITN_TIME;
        partial void OnAUDITN_TIMEChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnAUDITN_TIMEChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String SOURCE_FLAG
        {
            get
            {
                return _SOURCE_FLAG;
            }
            set
            {
                OnSOURCE_FLAGChanging(value);
                ReportPropertyChanging("SOURCE_FLAG");
                _SOURCE_FLAG = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("SOURCE_FLAG");
                OnSOURCE_FLAGChanged();
            }
        }
        private global::System.String _SOURCE_FLAG;
        partial void OnSOURCE_FLAGChanging(global::System.String value);
        partial void OnSOURCE_FLAGChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_URL
        {
            get
            {
                return _MEDIA_URL;
            }
            set
            {
                OnMEDIA_URLChanging(value);
                ReportPropertyChanging("MEDIA_URL");
                _MEDIA_URL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_URL");
                OnMEDIA_URLChanged();
            }
        }
        private global::System.String _MEDIA_URL;
        partial void OnMEDIA_URLChanging(global::System.String value);
        partial void OnMEDIA_URLChanged();
    
        #endregion
    }

    #endregion
}
