using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;

namespace BusinessLogicLayer
{
    /// <summary>
    /// A staging file of records (elements named by rowElement under NewDataSet, one child element a
    /// node, and a RowID), read back by DataSet.ReadXml; the path is virtual, without extension.
    /// </summary>
    public class GenericXML
    {
        static string MapPath(string strXmlPath)
        {
            return HttpContext.Current.Server.MapPath(strXmlPath);
        }

        static XmlDocument Load(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(strFile))
            {
                doc.Load(strFile);
            }
            else
            {
                doc.AppendChild(doc.CreateElement("NewDataSet"));
            }
            return doc;
        }

        static void SetNodes(XmlElement Row, string[] Nodes, string[] Values)
        {
            for (int i = 0; i < Nodes.Length; i++)
            {
                XmlElement Node = Row[Nodes[i]] ?? (XmlElement)Row.AppendChild(Row.OwnerDocument.CreateElement(Nodes[i]));
                Node.InnerText = Values[i] ?? "";
            }
        }

        static XmlElement FindRow(XmlDocument doc, string RowId)
        {
            return doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e["RowID"] != null && e["RowID"].InnerText == RowId);
        }

        /// <summary>Appends a record with the nodes' values and a new RowID, making the file.</summary>
        public void Add_XML(string XmlPath, string[] Nodes, string[] Types, string[] Values, string RowElement)
        {
            string strFile = MapPath(XmlPath);
            XmlDocument doc = Load(strFile);
            int RowId = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Select(e => e["RowID"] == null ? 0 : Convert.ToInt32(e["RowID"].InnerText)).DefaultIfEmpty(0).Max() + 1;
            XmlElement Row = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(RowElement));
            Row.AppendChild(doc.CreateElement("RowID")).InnerText = RowId.ToString();
            SetNodes(Row, Nodes, Values);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            doc.Save(strFile);
        }

        /// <summary>Replaces the nodes' values of the record with that RowID.</summary>
        public void Update_XML(string XmlPath, string[] Nodes, string[] Types, string[] Values, string RowElement, string Index, string RowId)
        {
            string strFile = MapPath(XmlPath);
            XmlDocument doc = Load(strFile);
            XmlElement Row = FindRow(doc, RowId);
            if (Row != null)
            {
                SetNodes(Row, Nodes, Values);
                doc.Save(strFile);
            }
        }

        /// <summary>Removes the record with that RowID; the file goes with its last record, as DataSet.ReadXml reads no table from an empty one.</summary>
        public void Delete_Row_XML(string XmlPath, string RowId)
        {
            string strFile = MapPath(XmlPath);
            XmlDocument doc = Load(strFile);
            XmlElement Row = FindRow(doc, RowId);
            if (Row != null)
            {
                doc.DocumentElement.RemoveChild(Row);
                if (doc.DocumentElement.HasChildNodes)
                {
                    doc.Save(strFile);
                }
                else
                {
                    File.Delete(strFile);
                }
            }
        }

        public void Discard_XML(string XmlPath)
        {
            string strFile = MapPath(XmlPath);
            if (File.Exists(strFile))
            {
                File.Delete(strFile);
            }
        }

        public DataSet ReadXml(string XmlPath)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(MapPath(XmlPath));
            return ds;
        }

        /// <summary>Sends the file's records to the procedure: the named parameters (blank names skipped)
        /// and the file's XML as the parameter XmlParamName.</summary>
        public void Save_Records(string XmlPath, string ProcedureName, string[] Names, string[] Values, string[] Types, string XmlParamName, string XmlParamType)
        {
            string strFile = MapPath(XmlPath);
            if (!File.Exists(strFile))
            {
                return;
            }
            string[] AllNames = Names.Concat(new[] { XmlParamName }).ToArray();
            string[] AllTypes = Types.Concat(new[] { XmlParamType }).ToArray();
            string[] AllValues = Values.Concat(new[] { File.ReadAllText(strFile) }).ToArray();
            SQLProcedures.SelectProcedureArr(ProcedureName, AllNames, AllTypes, AllValues);
        }
    }
}
