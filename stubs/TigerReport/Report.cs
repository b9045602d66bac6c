// Stand-in for the product's report libraries (Tiger.Report.Design, Tiger.Report.Print,
// Tiger.Priter.POSPrinter): a small text renderer with only the members 001's print handlers use.
// A panel is one line of text with {field} placeholders; when the panel's DataMember names a list
// in the data source, the line is repeated for every item of that list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Tiger.Report.Design
{
    /// <summary>报表面板（一行文本模板）</summary>
    public class ReportPanelData
    {
        /// <summary>数据源中的名称</summary>
        public string DataMember { get; set; }

        /// <summary>文本模板，{字段}替换为数据值</summary>
        public string Text { get; set; }
    }
}

namespace Tiger.Report.Design.Model
{
    /// <summary>报表模板</summary>
    public class ReportTemplate
    {
        public int RId { get; set; }
        public string TemplateName { get; set; }
        /// <summary>面板列表json的Base64</summary>
        public string DataJson { get; set; }
        public string SourceXML { get; set; }
        public List<Tiger.Report.Design.ReportPanelData> Panels { get; set; }
    }
}

namespace Tiger.Report.Design.UConvert
{
    public static class ImageConver
    {
        /// <summary>Base64解码为UTF8文本</summary>
        public static string Base64StringToString(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return "";
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}

namespace Tiger.Priter.POSPrinter
{
    /// <summary>文本打印机：收集打印行</summary>
    public class TextPrinter
    {
        private readonly StringBuilder text = new StringBuilder();

        public void PrintLine(string line)
        {
            text.AppendLine(line);
        }

        public string Text
        {
            get { return text.ToString(); }
        }
    }
}

namespace Tiger.Report.Print
{
    using Tiger.Priter.POSPrinter;
    using Tiger.Report.Design;

    /// <summary>报表打印：按面板与数据源生成文本</summary>
    public class ReportPrint
    {
        public List<ReportPanelData> Items { get; set; }

        public Dictionary<string, object> DataSource { get; set; }

        public TextPrinter POSPrinter { get; set; }

        public void Print(string printerName, ref string text)
        {
            TextPrinter printer = POSPrinter ?? new TextPrinter();
            foreach (ReportPanelData panel in Items ?? new List<ReportPanelData>())
            {
                object data = null;
                if (!string.IsNullOrEmpty(panel.DataMember) && DataSource != null)
                {
                    DataSource.TryGetValue(panel.DataMember, out data);
                }
                IEnumerable rows = data as IEnumerable;
                if (rows != null && !(data is string))
                {
                    foreach (object row in rows)
                    {
                        printer.PrintLine(Fill(panel.Text, row));
                    }
                }
                else
                {
                    printer.PrintLine(Fill(panel.Text, data));
                }
            }
            text = printer.Text;
        }

        private static string Fill(string template, object data)
        {
            return Regex.Replace(template ?? "", @"\{(\w+)\}", m =>
            {
                if (data == null)
                {
                    return "";
                }
                PropertyInfo p = data.GetType().GetProperty(m.Groups[1].Value);
                if (p != null)
                {
                    return Convert.ToString(p.GetValue(data, null));
                }
                FieldInfo f = data.GetType().GetField(m.Groups[1].Value);
                return f != null ? Convert.ToString(f.GetValue(data)) : "";
            });
        }
    }
}
