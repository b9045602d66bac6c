/*
 * Renders a price tag to a bitmap from a list of positioned elements (text, barcodes, QR codes,
 * embedded images, lines and rectangles) filled with values from named data rows. Callers set the
 * tag size, elements, scale rate, source rows and options, then call ToImage, which creates a
 * fresh white canvas, draws each displayed element in list order and applies the requested
 * rotation. Position, size and font strings are parsed with the shared scale rate, so one rate
 * scales all geometry and text together. Text values come from the data rows through member
 * lookups and optional width and decimal formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Drawing.Drawing2D;
using System.Data;
using System.Text.RegularExpressions;
using ZXing;
using BarcodeLib;

namespace Tiger.App.Service.Tool
{
    public class PriceTag2Image
    {
        private Bitmap originImg;
        private Bitmap finishImg;
        private Graphics g;
        private Pen p;
        private Size gq;
        private List<PriceEle> gr;
        private bool gs;
        private int gt;
        private double gu;
        private Dictionary<string, DataRow> gv;
        /// <summary>
        /// Canvas size in pixels; ToImage allocates a new bitmap of exactly this size on each call,
        /// before any rotation.
        /// </summary>
        public Size price_tag_size
        {
            get
            {
                return gq;
            }
            set
            {
                gq = value;
            }
        }

        /// <summary>
        /// Elements to draw; ToImage renders only those whose display is "1", in list order, so
        /// later elements paint over earlier ones.
        /// </summary>
        public List<PriceEle> elss
        {
            get
            {
                return gr;
            }
            set
            {
                gr = value;
            }
        }

        /// <summary>
        /// When true, barcodes include their human-readable text; CreateBarcode passes the negation
        /// as PureBarcode.
        /// </summary>
        public bool mw_barcode
        {
            get
            {
                return gs;
            }
            set
            {
                gs = value;
            }
        }

        /// <summary>
        /// Reads and writes the pen color directly, so it also sets the brush color used for text;
        /// the pen must already exist, which the constructor guarantees.
        /// </summary>
        public Color draw_color
        {
            get { return p.Color; }
            set { p.Color = value; }
        }
        /// <summary>
        /// Rotation applied after drawing; only exactly 90, 180 or 270 rotate, any other value
        /// leaves the image as drawn.
        /// </summary>
        public int print_rotate
        {
            get
            {
                return gt;
            }
            set
            {
                gt = value;
            }
        }
        /// <summary>
        /// Scale factor for positions, sizes and font sizes; a value of 0 is replaced with 1 the
        /// first time a point or size is parsed.
        /// </summary>
        public double rate
        {
            get
            {
                return gu;
            }
            set
            {
                gu = value;
            }
        }
        /// <summary>
        /// Source rows keyed by name; a member written as "name.column" picks the row by key, a
        /// plain column uses the first row the dictionary enumerates.
        /// </summary>
        public Dictionary<string, DataRow> SourceData
        {
            get
            {
                return gv;
            }
            set
            {
                gv = value;
            }
        }

        public PriceTag2Image()
        {
            p = new Pen(Color.Black, 1f);
        }

        /// <summary>
        /// Starts each render on a new white bitmap with round pen caps, so output from an earlier
        /// ToImage call is never drawn over.
        /// </summary>
        private void initialization()
        {
            originImg = new Bitmap(price_tag_size.Width, price_tag_size.Height);
            g = Graphics.FromImage(originImg);
            g.Clear(Color.White);
            p.StartCap = LineCap.Round;
            p.EndCap = LineCap.Round;
            finishImg = (Bitmap)originImg.Clone();
        }
        /// <summary>
        /// Elements are dispatched by ele_type through independent checks: 1 is static text only, 2
        /// is a data value plus text, 7 is a computed value, 3 a barcode, 4 a QR code, 5 a base64
        /// image, 6 a line, 8 a rectangle; other types draw nothing.
        /// </summary>
        public Bitmap ToImage()
        {
            try
            {

                initialization();

                g.SmoothingMode = SmoothingMode.AntiAlias;

                foreach (PriceEle _ele in elss.Where(a => a.display == "1").ToList())
                {
                    // This rewrite changes the element object itself, so the mapping persists in
                    // elss after the call.
                    if (_ele.member == "MEMBER_ALIAS")
                    {
                        _ele.member = "MEMBER_NAME";
                    }
                    if (_ele.ele_type == 1 || _ele.ele_type == 2 || _ele.ele_type == 7)
                    {
                        // Clearing member makes getMemberValue return "", so type 1 draws only its
                        // text field.
                        if (_ele.ele_type == 1)
                        {
                            _ele.member = "";
                        }
                        StringAlignment alignment = getAlignmen(_ele.format);
                        string textstr = "";
                        if (_ele.ele_type == 1 || _ele.ele_type == 2)
                        {
                            textstr = formatString(getMemberValue(_ele), _ele.format) + _ele.text;
                        }
                        if (_ele.ele_type == 7)
                        {
                            textstr = calculateString(_ele.member, _ele.format);
                        }
                        // Size is parsed before the font, so rate has already been forced from 0
                        // to 1 when AnalysisFont multiplies by it.
                        Size size = AnalysisSize(_ele.size);
                        Point point = AnalysisPoint(_ele.position);
                        Font font = AnalysisFont(_ele.font, _ele.font_bold);
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = alignment;
                        // Folding grows the box height by whole multiples of the line height, e.g.
                        // measured width 250, box 100x20: 250 / 100 = 2 by integer division, 2 *
                        // 20 = 40, so height becomes 60.
                        if (_ele.folding == "1")
                        {
                            SizeF textSize = g.MeasureString(textstr, font);
                            if (textSize.Width > size.Width)
                            {
                                size.Height += Convert.ToInt32(textSize.Width) / size.Width * size.Height;
                            }
                        }
                        // Without a size the text is drawn from the point unbounded; with a size
                        // it is laid out inside the rectangle and the alignment applies across its
                        // width.
                        if (string.IsNullOrEmpty(_ele.size))
                        {
                            g.DrawString(textstr, font, new SolidBrush(draw_color), (PointF)point, stringFormat);
                        }
                        else
                        {
                            g.DrawString(textstr, font, new SolidBrush(draw_color), new RectangleF((PointF)point, (SizeF)size), stringFormat);
                        }
                        // The border uses the possibly enlarged folded size, and a missing size
                        // gives the 10x10 default box from AnalysisSize.
                        if (_ele.font_border == "1")
                        {
                            p.Width = 1f;
                            g.DrawRectangle(p, new Rectangle(point, size));
                        }
                    }
                    if (_ele.ele_type == 3)
                    {
                        Size size = AnalysisSize(_ele.size);
                        // Member value and literal text are concatenated, so an element with
                        // neither is skipped rather than encoded.
                        string barcode = getMemberValue(_ele).ToString() + _ele.text;
                        if (!string.IsNullOrEmpty(barcode))
                        {
                            // An unknown or empty barcode_format falls back to EAN-13 for 13 characters, else CODE128.
                            Image img = CreateBarcode(barcode, size.Width, size.Height, BaFormat(_ele.barcode_format, barcode.Length));
                            g.DrawImage(img, AnalysisPoint(_ele.position));
                        }
                    }
                    if (_ele.ele_type == 4)
                    {
                        Size size = AnalysisSize(_ele.size);
                        string text = getMemberValue(_ele).ToString() + _ele.text;
                        if (!string.IsNullOrEmpty(text))
                        {
                            Bitmap img = CreateQRcode(text, size.Width, size.Height);
                            g.DrawImage(img, AnalysisPoint(_ele.position));
                        }
                    }
                    if (_ele.ele_type == 5)
                    {
                        // The text field holds the image as a base64 string and is drawn at its
                        // natural size at the position.
                        Image img = Globals.TigerConver.Base64StringToImage(_ele.text);
                        g.DrawImage(img, AnalysisPoint(_ele.position));
                    }
                    if (_ele.ele_type == 6)
                    {
                        p.Width = _ele.linewidth;
                        g.DrawLine(p, AnalysisPoint(_ele.position), AnalysisPoint(_ele.position2));
                    }
                    if (_ele.ele_type == 8)
                    {
                        p.Width = _ele.linewidth;
                        g.DrawRectangle(p, new Rectangle(AnalysisPoint(_ele.position), AnalysisSize(_ele.size)));
                    }
                }
                // The graphics object is disposed before rotating because RotateFlip works on the
                // bitmap itself; 90 and 270 also swap its width and height.
                g.Dispose();
                if (print_rotate == 90)
                    originImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                if (print_rotate == 180)
                    originImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                if (print_rotate == 270)
                    originImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                // The returned bitmap is the instance field, which the next ToImage call replaces
                // with a new one.
                return originImg;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Repaints the canvas bound to g white.
        /// </summary>
        public void Clear()
        {
            g.Clear(Color.White);
        }



        /// <summary>
        /// Parses a comma-separated list of key=value pairs; keys match by substring, so
        /// "FontSize=10" counts as Size. Example: "Family=Arial,Size=10" with rate 2 gives Arial at
        /// 20. Without a Size key the size stays 9 and is not scaled.
        /// </summary>
        private Font AnalysisFont(string _s, string font_bold)
        {
            string fFamily;
            bool italic = false;
            bool underline = false;
            bool bold = false;
            float fSize = 9.0F;
            FontStyle fs = FontStyle.Regular;
            if (string.IsNullOrEmpty(_s))
            {
                _s = "DEFAULT_FONT";
            }
            fFamily = "";
            // These markers are removed before splitting so they do not end up inside keys or
            // values.
            _s = _s.Replace("STRIP_1", "");
            _s = _s.Replace("STRIP_2", "");
            _s = _s.Replace("STRIP_3", "");
            string[] arr1 = _s.Split(',');
            string[] fontArray;
            for (int i = 0; i < arr1.Length; i++)
            {
                fontArray = arr1[i].Split('=');
                if (fontArray[0].Contains("Family"))
                {
                    fFamily = fontArray[1];
                }
                if (fontArray[0].Contains("Size"))
                {
                    fSize = Convert.ToSingle(Convert.ToDouble(fontArray[1]) * rate);
                }
                // Any value other than OFF_VALUE, including an empty one, turns the style on.
                if (fontArray[0].Contains("italic"))
                {
                    italic = fontArray[1] == "OFF_VALUE" ? false : true;
                }
                if (fontArray[0].Contains("underline"))
                {
                    underline = fontArray[1] == "OFF_VALUE" ? false : true;
                }
                if (fontArray[0].Contains("bold"))
                {
                    bold = fontArray[1] == "OFF_VALUE" ? false : true;
                }
            }
            // The element's font_bold flag can force bold but never turns off a bold set in the
            // font string.
            if (font_bold == "1")
            {
                bold = true;
            }
            fs = FontStyle.Regular;
            if (bold)
            {
                fs = fs | FontStyle.Bold;
            }

            if (italic)
            {
                fs = fs | FontStyle.Italic;
            }

            if (underline)
            {
                fs = fs | FontStyle.Underline;
            }
            return new Font(fFamily, fSize, fs);
        }
        /// <summary>
        /// Parses "{x=10,y=20}" into pixels scaled by rate, e.g. rate 1.5 gives (15, 30); keys are
        /// trimmed and case-insensitive, and a missing key leaves that coordinate 0.
        /// </summary>
        private Point AnalysisPoint(string _s)
        {
            Point point = new Point();
            //format {x=0,y=0}
            if (rate == 0)
            {
                rate = 1;
            }
            // A missing position places the element at the top-left corner.
            if (string.IsNullOrEmpty(_s))
            {
                return new Point(0, 0);
            }
            string[] _sArray1;
            string[] POS;
            _sArray1 = _s.Replace("{", "").Replace("}", "").Split(',');
            for (int ii = 0; ii < _sArray1.Length; ii++)
            {
                POS = _sArray1[ii].Split('=');
                if (POS[0].Trim().ToLower() == "x")
                {
                    point.X = Convert.ToInt32(Convert.ToDouble(POS[1]) * rate);
                }
                if (POS[0].Trim().ToLower() == "y")
                {
                    point.Y = Convert.ToInt32(Convert.ToDouble(POS[1]) * rate);
                }
            }
            return point;
        }
        /// <summary>
        /// Parses "{width=..,height=..}" the same way as AnalysisPoint; a missing key leaves that
        /// dimension 0.
        /// </summary>
        private Size AnalysisSize(string _s)
        {
            Size point = new Size();
            //format {width=0,height=0}
            if (rate == 0)
            {
                rate = 1;
            }
            // A missing size string yields a 10x10 box, which text folding and borders then use.
            if (string.IsNullOrEmpty(_s))
            {
                return new Size(10, 10);
            }
            string[] _sArray1;
            _sArray1 = _s.Replace("{", "").Replace("}", "").Split(',');
            string[] POS;
            for (int ii = 0; ii < _sArray1.Length; ii++)
            {
                POS = _sArray1[ii].Split('=');
                if (POS[0].Trim().ToLower() == "width")
                {
                    point.Width = Convert.ToInt32(Convert.ToDouble(POS[1]) * rate);
                }
                else if (POS[0].Trim().ToLower() == "height")
                {
                    point.Height = Convert.ToInt32(Convert.ToDouble(POS[1]) * rate);
                }
            }
            return point;
        }
        /// <summary>
        /// Renders one text element through a WinForms Label, mapping the format's alignment to the
        /// matching top alignment and sizing the label from the element's size.
        /// </summary>
        private Bitmap GetStringImage(PriceEle p)
        {
            StringAlignment stringAlignment = getAlignmen(p.format);
            string text = formatString(getMemberValue(p), p.format) + p.text;
            Label label = new Label();
            label.BackColor = Color.White;
            switch (stringAlignment)
            {
                case StringAlignment.Near:
                    label.TextAlign = ContentAlignment.TopLeft;
                    break;
                case StringAlignment.Center:
                    label.TextAlign = ContentAlignment.TopCenter;
                    break;
                case StringAlignment.Far:
                    label.TextAlign = ContentAlignment.TopRight;
                    break;
            }
            label.Text = text;
            label.Font = AnalysisFont(p.font, p.font_bold);
            label.Size = AnalysisSize(p.size);
            label.ForeColor = draw_color;
            Bitmap bitmap = new Bitmap(label.Width, label.Height);
            label.DrawToBitmap(bitmap, new Rectangle(0, 0, label.Width, label.Height));


            return bitmap;
        }
        /// <summary>
        /// Members separated by '|' are tried in order and the first non-empty value wins, e.g.
        /// "promo.PRICE|PRICE" falls back to the first row's PRICE when the promo row lacks a
        /// value.
        /// </summary>
        private object getMemberValue(PriceEle p)
        {
            List<object> values;
            if (string.IsNullOrEmpty(p.member))
            {
                return "";
            }
            if (SourceData == null)
            {
                return "";
            }
            if (SourceData.Count == 0)
            {
                return "";
            }
            values = new List<object>();
            string[] ms = p.member.Split('|');
            for (int i = 0; i < ms.Length; i++)
            {
                values.Add(getMemberValue(ms[i]));
            }

            foreach (var m in values)
            {
                if (!string.IsNullOrEmpty(m.ToString()))
                {
                    return m;
                }
            }

            return "";
        }
        /// <summary>
        /// Returns "" for any lookup that cannot succeed (unknown row key, missing column or
        /// DBNull), so callers can always call ToString on the result.
        /// </summary>
        private object getMemberValue(string member)
        {
            DataRow dr;
            string colName, memberName;
            if (string.IsNullOrEmpty(member))
            {
                return "";
            }
            if (SourceData == null)
            {
                return "";
            }
            if (SourceData.Count == 0)
            {
                return "";
            }
            dr = null;
            memberName = member;
            if (member.Contains("."))
            {
                colName = member.Split('.')[0];
                memberName = member.Split('.')[1];
                if (SourceData.Keys.Contains(colName))
                {
                    dr = SourceData[colName];
                }
            }
            else
            {
                // Without a row prefix the first row the dictionary enumerates is used, which is
                // only unambiguous when it holds one row.
                dr = SourceData.Values.First();
            }
            if (dr == null)
            {
                return "";
            }
            if (dr.Table.Columns.IndexOf(memberName) < 0)
            {
                return "";
            }
            if (dr[memberName] == System.DBNull.Value)
            {
                return "";
            }
            return dr[memberName];
        }
        /// <summary>
        /// Format width and decimals are read from the format string by regular expression; a
        /// positive width pads on the left, matching the right alignment chosen by getAlignmen.
        /// </summary>
        private string formatString(object value, string format)
        {
            int width = 0;
            string text;

            if (string.IsNullOrEmpty(format))
            {
                //没格式就直接返回
                return value.ToString();
            }
            if (string.IsNullOrEmpty(value.ToString()))
            {
                //连值都没有，就返回空
                return "";
            }
            text = "";
            // "<," formats the whole number: with zero decimals the value is truncated toward zero
            // by the int cast before the format string itself is used as the composite format.
            if (format.Substring(0, 2) == "<,")
            {
                width = Convert.ToInt32(Regex.Match(format, "WIDTH_PATTERN").Value);
                double _value = Convert.ToDouble(value);
                if (Convert.ToInt32(Regex.Match(format, "DECIMALS_PATTERN").Value) == 0)
                {
                    _value = (int)_value;
                }
                text = string.Format(format, _value);
            }
            else if (format.Substring(0, 2) == ">,")
            {
                // ">," renders only the fractional digits, e.g. 12.345 with 2 decimals: fraction
                // 0.345, times 100 is 34.5, truncated to 34, giving ".34"; the width grows by one
                // to hold the dot.
                decimal _decimal = Math.Abs(Convert.ToDecimal(value));
                _decimal -= Math.Truncate(_decimal);
                int digits = Convert.ToInt32(Regex.Match(format, "DECIMALS_PATTERN").Value);
                for (int i = 1; i <= digits; i++)
                {
                    _decimal = _decimal * 10m;
                }
                _decimal = (int)_decimal;
                width = Convert.ToInt32(Regex.Match(format, "WIDTH_PATTERN").Value);
                text = "." + _decimal.ToString().PadLeft(digits, '0');
                width = Math.Abs(width) + 1;
            }
            else if (format.Substring(0, 2) == "TEXT_PREFIX")
            {
                width = Convert.ToInt32(Regex.Match(format, "TEXT_WIDTH_PATTERN").Value);
                text = value.ToString();
            }
            // For any other prefix text stays empty and width stays 0, so the result is "".
            return text.PadLeft(Math.Abs(width));
        }
        /// <summary>
        /// Maps the signed width in the format to alignment: positive is right (Far), negative is
        /// left (Near), zero is centered; a missing or shorter than two character format also
        /// centers.
        /// </summary>
        private StringAlignment getAlignmen(string format)
        {
            StringAlignment alignment = StringAlignment.Near;
            int index = 0;
            if (string.IsNullOrEmpty(format) || format.Length < 2)
            {
                return StringAlignment.Center;
            }
            if (format.Substring(0, 2) == "<," || format.Substring(0, 2) == ">,")
            {
                index = Convert.ToInt32(Regex.Match(format, "WIDTH_PATTERN").Value);
            }
            else if (format.Substring(0, 2) == "TEXT_PREFIX")
            {
                index = Convert.ToInt32(Regex.Match(format, "TEXT_WIDTH_PATTERN").Value);
            }

            if (index > 0)
            {
                alignment = StringAlignment.Far;
            }
            else if (index < 0)
            {
                alignment = StringAlignment.Near;
            }
            else
            {
                alignment = StringAlignment.Center;
            }
            return alignment;
        }
        /// <summary>
        /// Only the member "CurrentDateTime" is computed, formatted as the current local time with
        /// the element's format; anything else yields an empty string.
        /// </summary>
        private string calculateString(string member, string format)
        {
            if (member == "CurrentDateTime")
            {
                return DateTime.Now.ToString(format);
            }
            return "";
        }
        /// <summary>
        /// Produces a QR code of the given pixel size with UTF-8 content and a one-module margin
        /// through ZXing's writer.
        /// </summary>
        private Bitmap CreateQRcode(string text, int width, int height)
        {
            BarcodeWriter bw = new BarcodeWriter();
            bw.Format = ZXing.BarcodeFormat.QR_CODE;  //设置条形码格式
            ZXing.QrCode.QrCodeEncodingOptions op = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 1
            };
            bw.Options = op;
            return bw.Write(text);
        }
        /// <summary>
        /// Encodes the code with ZXing at the given pixel size and a margin of 10; the writer
        /// rejects content that does not fit the chosen symbology, and that exception propagates
        /// out of ToImage.
        /// </summary>
        private Image CreateBarcode(string code, int width, int height, TYPE barformat)
        {
            BarcodeWriter bw = new BarcodeWriter();
            // 设置条形码格式
            bw.Format = ToZxingFormat(barformat);
            ZXing.Common.EncodingOptions op = new ZXing.Common.EncodingOptions
            {
                Width = width,
                Height = height,
                Margin = 10,
                PureBarcode = !mw_barcode//true为隐藏文本，false显示文本
            };

            bw.Options = op;
            return bw.Write(code);
        }

        /// <summary>
        /// CODE128 and any type without its own case map to ZXing's CODE_128.
        /// </summary>
        private static ZXing.BarcodeFormat ToZxingFormat(TYPE barformat)
        {
            switch (barformat)
            {
                case TYPE.CODE39: return ZXing.BarcodeFormat.CODE_39;
                case TYPE.EAN13: return ZXing.BarcodeFormat.EAN_13;
                case TYPE.EAN8: return ZXing.BarcodeFormat.EAN_8;
                case TYPE.UPCA: return ZXing.BarcodeFormat.UPC_A;
                case TYPE.UPCE: return ZXing.BarcodeFormat.UPC_E;
                default: return ZXing.BarcodeFormat.CODE_128;
            }
        }

        /// <summary>
        /// Names match exactly and case-sensitively, so "EAN13" falls through to the length rule,
        /// e.g. "6901234567892" (13 characters) becomes EAN13 and "ABC123" becomes CODE128.
        /// </summary>
        private TYPE BaFormat(string format, int len)
        {
            if (format == "code39")
            {
                return TYPE.CODE39;
            }
            if (format == "code128")
            {
                return TYPE.CODE128;
            }
            if (format == "ean13")
            {
                return TYPE.EAN13;
            }
            if (format == "ean8")
            {
                return TYPE.EAN8;
            }
            if (format == "upca")
            {
                return TYPE.UPCA;
            }
            if (format == "upce")
            {
                return TYPE.UPCE;
            }

            return len == 13 ? TYPE.EAN13 : TYPE.CODE128;
        }
    }
}
