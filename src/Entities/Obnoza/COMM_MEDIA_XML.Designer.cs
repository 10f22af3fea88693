#pragma warning disable 1591

using System.Data.Objects.DataClasses;

namespace Obnoza.FC.Entities.Obnoza
{
    #region 实体

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="ObnozaCenterModel", Name="COMM_MEDIA_XML")]
    [global::System.Serializable()]
    public partial class COMM_MEDIA_XML : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region 工厂方法
    
        /// <summary>
        /// 创建新的 COMM_MEDIA_XML 对象。
        /// </summary>
        /// <param name="mEDIA_ID">MEDIA_ID 属性的初始值。</param>
        public static COMM_MEDIA_XML CreateCOMM_MEDIA_XML(global::System.String mEDIA_ID)
        {
            return new COMM_MEDIA_XML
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
        public global::System.String MEDIA_XML
        {
            get
            {
                return _MEDIA_XML;
            }
            set
            {
                OnMEDIA_XMLChanging(value);
                ReportPropertyChanging("MEDIA_XML");
                _MEDIA_XML = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_XML");
                OnMEDIA_XMLChanged();
            }
        }
        private global::System.String _MEDIA_XML;
        partial void OnMEDIA_XMLChanging(global::System.String value);
        partial void OnMEDIA_XMLChanged();

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String MEDIA_STENCIL_ID
        {
            get
            {
                return _MEDIA_STENCIL_ID;
            }
            set
            {
                OnMEDIA_STENCIL_IDChanging(value);
                ReportPropertyChanging("MEDIA_STENCIL_ID");
                _MEDIA_STENCIL_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MEDIA_STENCIL_ID");
                OnMEDIA_STENCIL_IDChanged();
            }
        }
        private global::System.String _MEDIA_STENCIL_ID;
        partial void OnMEDIA_STENCIL_IDChanging(global::System.String value);
        partial void OnMEDIA_STENCIL_IDChanged();
    
        #endregion
    }

    #endregion
}
