/*
 * Wraps an XDocument that is loaded from or saved to a file path, and offers reads, lookups and
 * edits of its elements. Instances come only from Open, which loads an existing file, or from
 * Create, which replaces any file at the path and saves the new content first. Both keep the path
 * and the document together. Reads query the in-memory document, while SetElementValue writes each
 * change back to the same path at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace Obnoza.FC.LQ
{
    public sealed class XmlLq
    {
        /// <summary>
        /// The file the document was loaded from or created at; SetElementValue saves back to it.
        /// </summary>
        private string path;
        private XDocument doc = null;
        private XmlLq() { }

        #region 架构XmlLq
        private XmlLq(string path, XDocument doc)
        {
            this.path = path;
            this.doc = doc;
        }

        /// <summary>
        /// Fails with FileNotFoundException before loading when no file exists at path.
        /// </summary>
        public static XmlLq Open(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(string.Format("文件{0}不存在。", path));
            }
            return new XmlLq(path, XDocument.Load(path));
        }

        /// <summary>
        /// Any existing file is deleted before parsing, so content that fails to parse leaves no
        /// file at path.
        /// </summary>
        public static XmlLq Create(string path, string content)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            XDocument doc=XDocument.Parse(content);
            doc.Save(path);
            return new XmlLq(path, doc);
        }

        public static XmlLq Create(string path, XElement content)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            XDocument doc = new XDocument(new object[] { content });
            doc.Save(path);
            return new XmlLq(path, doc);
        }
        #endregion

        #region 访问XmlLq
        /// <summary>
        /// 返回顶级元素的值
        /// </summary>
        /// <param name="elemName">顶级元素名。</param>
        public string GetElementValue(string elemName)
        {
            // doc.Element looks only at direct children of the document, so this matches just the
            // root element by name; if nothing matches, the result is an empty string.
            XElement el = doc.Element(elemName);
            if (el == null)
            {
                return string.Empty;
            }
            return el.Value;
        }

        /// <summary>
        /// 返回指定顶级元素的所有子元素名和它们的值。
        /// </summary>
        /// <param name="parentElemName">父元素名</param>
        public Dictionary<string, string> GetChildElements(string parentElemName)
        {
            // Takes the children of the matching root element; a repeated child name makes
            // Dictionary.Add throw ArgumentException.
            var element = from em in doc.Elements(parentElemName).Elements()
                          select new { em.Name.LocalName, em.Value };
            Dictionary<string, string> dicElements = new Dictionary<string, string>();
            foreach (var item in element)
            {
                dicElements.Add(item.LocalName, item.Value);
            }
            return dicElements;
        }

        /// <summary>
        /// 返回指定顶级元素的第一个属性指定为指定属性值的父元素的所有子元素名和它们的值。
        /// </summary>
        public Dictionary<string, string> GetChildElements(string parentElemName, string parentAttrName, string parentAttrValue)
        {
            // Unlike the root-only overloads, this searches all descendants; an absent attribute
            // casts to null and so never equals a non-null value.
            var el = from em in doc.Descendants(parentElemName)
                     where (string)em.Attribute(parentAttrName) == parentAttrValue
                     select em;
            // First throws InvalidOperationException when no element matches; only the first match
            // is read.
            XElement eParent = el.First();
            var element = from em in eParent.Elements()
                          select new { em.Name.LocalName, em.Value };
            Dictionary<string, string> dicElements = new Dictionary<string, string>();
            foreach (var item in element)
            {
                dicElements.Add(item.LocalName, item.Value);
            }
            return dicElements;
        }
        #endregion

        #region 修改XmlLq
        /// <summary>
        /// 设置某个顶级元素的值。
        /// </summary>
        public void SetElementValue(string elemName, string elemValue)
        {
            XElement xParent = doc.Element(elemName);
            if (xParent == null)
            {
                throw new Exception(string.Format("文档{0}中不存在名为{1}的元素。", path, elemName));
            }
            // Setting Value replaces all child content with the text.
            xParent.Value = elemValue;
            doc.Save(path);
        }
        #endregion

        #region 查询XmlLq
        /// <summary>
        /// 查询某个顶级元素的某个属性名的所有可能值
        /// </summary>
        public List<string> GetAttributeValues(string elemName, string attrName)
        {
            // Collects the attribute from every matching descendant, keeping duplicates and
            // skipping elements that lack it.
            var query = from el in doc.Descendants(elemName)
                        where el.Attribute(attrName) != null
                        select el.Attribute(attrName).Value;
            return query.ToList();
        }
        #endregion
    }
 }
