/*
 * Reads and edits a single XML file addressed by XPath, and turns XML text or files into DataSet
 * and DataTable objects. Each instance method builds a fresh XmlDocument from FileName with
 * external resolution turned off and then queries it. The modifying methods write the whole
 * document back to the same path, so an instance keeps no state but that path and nothing is
 * cached between calls. The static UpdateXml merges or replaces whole files. The nested XmlToData
 * class feeds an XmlTextReader into DataSet.ReadXml, and its DataTable helpers index the tables
 * that ReadXml infers.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Xml.Linq;
using System.Linq;
using System.Xml.Xsl;



namespace Obnoza.FC.Classes
{
    /// <summary>
    /// xml操作根基类
    /// </summary>
    public sealed class XmlUtil
    {
        #region 配置节点辅助方法

        /// <summary>
        /// Path handed straight to XmlDocument.Load and Save; a relative path is resolved when each
        /// method runs, not when it is stored.
        /// </summary>
        private string fileName = string.Empty;

        /// <summary>
        /// 配置文件物理名称
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName">配置文件名称</param>
        public XmlUtil(string fileName)
        {
            this.FileName = fileName;
        }

        /// <summary>
        /// 获取节点内容
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <returns>节点内容</returns>
        public string Get(string xPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the file are not fetched;
            // the same setting is repeated before every Load in this class.
            xmlDoc.XmlResolver = null;
            // The file is read from disk on every call, so edits saved by Set or AddSubNode
            // through any instance are seen at once; a missing or malformed file makes Load throw.
            xmlDoc.Load(FileName); //加载配置文件

            // SelectSingleNode returns only the first match in document order; further nodes
            // matching the same XPath are ignored.
            XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);//根据XPath获取指定的节点

            if (xmlNode != null)
            {
                // InnerXml returns the node's content as markup, so an element holding child
                // elements comes back with their tags included, not just their text as InnerText
                // would give.
                return xmlNode.InnerXml;
            }
            else
            {
                // A missing node is reported as an empty string, so callers cannot tell it from a
                // node that exists but is empty; IsExists makes that distinction.
                return string.Empty;
            }
        }


        /// <summary>
        /// 更新XML字段属性
        /// </summary>
        public static int UpdateXml(string newFile, string oldFile, bool onlyUpdateNodeName)
        {
            // With the flag set, the old file keeps its path but receives the new file's
            // structure, with old values carried over for each top-level element name both files
            // share.
            if (onlyUpdateNodeName)
            {
                // 载入XML
                XElement newXMLs = XElement.Load(newFile);//加载到XElement对象里                                
                XElement oldXMLs = XElement.Load(oldFile);//加载到XElement对象里
                             
                // Elements() yields only direct children of the old root, so nested elements are
                // not merged one by one; the whole value of a top-level element is copied.
                var oldnodes = oldXMLs.Elements();
                foreach (var node in oldnodes)
                {
                    // Element(name) finds the first child with that name in the new tree; if the
                    // old file repeats a name, each repeat writes over that same first element, so
                    // the last old value wins.
                    if (newXMLs.Element(node.Name)!=null)
                    {
                        // Setting Value replaces the element's entire content with text, so any
                        // child elements in the new file's version of this element are dropped.
                        newXMLs.Element(node.Name).Value = node.Value;
                        
                    }
                }
                // The merged tree, built from the new file, is saved over the old file's path; the
                // new file itself is left unchanged.
                newXMLs.Save(oldFile);
            }
            else
            {
                // Without the flag the new file simply replaces the old one; overwrite set to true
                // lets Copy succeed when the old file already exists.
                File.Copy(newFile, oldFile, true);
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// 获取节点内容集合
        /// </summary>
        /// <param name="xpath">节点XPath</param>
        /// <returns>节点内容集合</returns>
        public XmlNodeList GetSubNodes(string xpath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            //从文件加载XML文档  
            doc.Load(FileName);
            // SelectNodes returns every match; an XPath with no matches gives an empty list rather
            // than null, and the nodes belong to this local document, which is never saved.
            return doc.SelectNodes(xpath);
        }

        /// <summary>
        /// 获取节点属性值
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <param name="attrName">属性名称</param>
        /// <returns>节点属性值</returns>
        public string Get(string xPath, string attrName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);

            // Both the node and the attribute must exist; either one missing yields an empty
            // string, the same as an attribute whose value is empty.
            if (xmlNode != null
                && xmlNode.Attributes[attrName] != null)
            {
                return xmlNode.Attributes[attrName].Value;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取节点属性值集合
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <returns>节点属性值集合</returns>
        public System.Collections.Generic.List<String> GetValues(string xPath, string attrName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNodeList list = xmlDoc.SelectNodes(xPath);

            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            // Every matched node is visited in document order, and nodes lacking the attribute are
            // skipped, so the list can be shorter than the match count and is empty, not null,
            // when nothing matches; the XPath should select elements, since Attributes is null for
            // node kinds such as text.
            foreach (XmlNode tempNode in list)
            {
                if (tempNode.Attributes[attrName] != null)
                    values.Add(tempNode.Attributes[attrName].Value);
            }

            return values;
        }

        /// <summary>
        /// 更新节点内容
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <param name="nodeValue">节点值</param>
        public void Set(string xPath, string nodeValue)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);
            if (xmlNode != null)
            {
                // Assigning InnerXml parses nodeValue as markup, so it must be well-formed in this
                // context, and it replaces all existing children of the node.
                xmlNode.InnerXml = nodeValue;
            }

            // The document is saved even when no node matched, so the file is rewritten with
            // unchanged content in that case.
            xmlDoc.Save(FileName);
        }

        /// <summary>
        /// 更新节点属性
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <param name="attrName">属性名称</param>
        /// <param name="attrValue">属性值</param>
        public void Set(string xPath, string attrName, string attrValue)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);
            // An existing attribute is only updated; if the node lacks the attribute nothing is
            // added, and the file is still saved.
            if (xmlNode != null
                && xmlNode.Attributes[attrName] != null)
            {
                xmlNode.Attributes[attrName].Value = attrValue;
            }

            xmlDoc.Save(FileName);
        }

        /// <summary>
        /// 判断制定节点是否存在
        /// </summary>
        /// <param name="xPath">节点XPath</param>
        /// <returns>指定节点存在状态</returns>
        public bool IsExists(string xPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNode xmlNode = xmlDoc.SelectSingleNode(xPath);
            if (xmlNode != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 增加新的节点
        /// </summary>
        /// <param name="parentNodeXPath">父节点的XPath</param>
        /// <param name="subNodeName">子节点名</param>
        /// <param name="subAttrName">子节点的属性名</param>
        /// <param name="subAttrValue">子节点的属性值</param>
        public void AddSubNode(string parentNodeXPath, string subNodeName, string subAttrName, string subAttrValue)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            // The parent XPath must match a node: if it matches nothing, xmlNode is null and
            // AppendChild below throws before the file is saved.
            XmlNode xmlNode = xmlDoc.SelectSingleNode(parentNodeXPath);
            // The new element carries exactly one attribute; calling this twice with the same
            // values adds two identical siblings, since nothing checks for an existing one.
            XmlElement xmlEle = xmlDoc.CreateElement(subNodeName);
            XmlAttribute xmlAttr = xmlDoc.CreateAttribute(subAttrName);
            xmlAttr.Value = subAttrValue;
            xmlEle.Attributes.Append(xmlAttr);

            xmlNode.AppendChild(xmlEle);

            xmlDoc.Save(FileName);
        }

        /// <summary>
        /// 增加新的节点
        /// </summary>
        /// <param name="parentNodeXPath">父节点的XPath</param>
        /// <param name="innerXml">子节点内部xml内容</param>
        public void AddSubNode(string parentNodeXPath, string innerXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FileName);

            XmlNode xmlNode = xmlDoc.SelectSingleNode(parentNodeXPath);
            // Appending to InnerXml serializes the parent's current children, adds the text and
            // parses the result again, so innerXml must be a well-formed fragment and the parent
            // must exist.
            xmlNode.InnerXml += innerXml;
            xmlDoc.Save(FileName);
        }

        #endregion // 配置节点辅助方法




        /// <summary>
        /// Xml数据转换为DataSet/DataTable
        /// </summary>
        public sealed class XmlToData
        {

            #region Xml格式字符串转换为DataSet
            /// <summary>
            /// Xml格式字符串转换为DataSet
            /// </summary>
            /// <param name="xmlStr">Xml格式字符串</param>
            /// <returns>返回生成的DataSet</returns>
            public static DataSet CXmlToDataSet(string xmlStr)
            {
                // Null or empty input returns null without building a DataSet, so the DataTable
                // helpers below throw NullReferenceException for such input.
                if (!string.IsNullOrEmpty(xmlStr))
                {
                    StringReader StrStream = null;
                    XmlTextReader Xmlrdr = null;
                    try
                    {
                        DataSet ds = new DataSet();
                        //读取字符串中的信息
                        StrStream = new StringReader(xmlStr);
                        //获取StrStream中的数据
                        Xmlrdr = new XmlTextReader(StrStream);
                        // External resolution is also off on the text reader, as for every
                        // XmlDocument in this class.
                        Xmlrdr.XmlResolver = null;
                        //ds获取Xmlrdr中的数据（自动识别分配Table, Row, Column）
                        ds.ReadXml(Xmlrdr);
                        // ReadXml infers the schema: repeated elements become tables and their
                        // child elements and attributes become columns; the order of the resulting
                        // tables is what tableIndex refers to.
                        return ds;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Runs on both success and exception; the DataSet already holds the rows
                        // it read, so closing the readers here does not affect the returned
                        // object.
                        if (Xmlrdr != null)
                        {
                            Xmlrdr.Close();
                            StrStream.Close();
                            StrStream.Dispose();
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Xml格式字符串转换为Datatable
            /// </summary>
            /// <param name="xmlStr">Xml格式字符串</param>
            /// <param name="tableIndex">要获取的datatable所在tables索引</param>
            /// <returns>返回Datatable</returns>
            public static DataTable CXmlToDatatTable(string xmlStr, int tableIndex)
            {
                // tableIndex must be below the inferred table count, otherwise Tables[] throws;
                // the DataSet is rebuilt from the string on every call.
                return CXmlToDataSet(xmlStr).Tables[tableIndex];
            }

            /// <summary>
            /// Xml格式字符串转换为Datatable,返回第一个datatable
            /// </summary>
            /// <param name="xmlStr">Xml格式字符串</param>
            /// <returns>返回Datatable</returns>
            public static DataTable CXmlToDatatTable(string xmlStr)
            {
                // Same as passing tableIndex 0, the first table ReadXml inferred.
                return CXmlToDataSet(xmlStr).Tables[0];
            }
            #endregion


            #region Xml文件转换为DataSet
            /// <summary>
            ///  Xml文件转换为DataSet
            /// </summary>
            /// <param name="xmlFilePath">Xml文件路径</param>
            /// <returns>返回DataSet</returns>
            public static DataSet CXmlFileToDataSet(string xmlFilePath)
            {
                if (!string.IsNullOrEmpty(xmlFilePath))
                {
                    // The file is first loaded into an XmlDocument and then read again from its
                    // InnerXml string, so a malformed file fails at Load and the DataSet is filled
                    // by the same reader path as CXmlToDataSet.
                    string path = xmlFilePath;
                    StringReader StrStream = null;
                    XmlTextReader Xmlrdr = null;
                    try
                    {
                        //读取指定路径的xml文件
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(path);

                        DataSet ds = new DataSet();
                        //读取文档中的字符流
                        StrStream = new StringReader(doc.InnerXml);
                        //获取StrStream中的数据
                        Xmlrdr = new XmlTextReader(StrStream);
                        Xmlrdr.XmlResolver = null;
                        //ds获取Xmlrdr中的数据
                        ds.ReadXml(Xmlrdr);
                        return ds;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        if (Xmlrdr != null)
                        {
                            Xmlrdr.Close();
                            StrStream.Close();
                            StrStream.Dispose();
                        }
                    }
                }
                // An empty path returns null, making both CXmlToDataTable overloads throw when
                // they index Tables.
                return null;
            }

            /// <summary>
            ///  Xml文件转换为DataTable
            /// </summary>
            /// <param name="xmlFilePath">Xml文件路径</param>
            /// <param name="tableIndex">指定要获取的datatable的索引</param>
            /// <returns>返回DataTable</returns>
            public static DataTable CXmlToDataTable(string xmlFilePath, int tableIndex)
            {

                // Unlike the CXmlToDatatTable overloads, which take XML text, this one treats its
                // argument as a file path.
                return CXmlFileToDataSet(xmlFilePath).Tables[tableIndex];
            }
            /// <summary>
            ///  Xml文件转换为DataTable
            /// </summary>
            /// <param name="xmlFilePath">Xml文件路径</param>            
            /// <returns>返回DataTable</returns>
            public static DataTable CXmlToDataTable(string xmlFilePath)
            {
                return CXmlFileToDataSet(xmlFilePath).Tables[0];
            }
            #endregion
        }
    }



}
