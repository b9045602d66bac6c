/*
 * Lets the user pick a map coordinate through the Point field, which is both the starting position
 * passed in and the result passed back. On load, the form builds an HTML page with an inline BMap
 * script and hands it to the WebBrowser. That script puts a marker at Point, and on every map
 * click it moves the marker and writes "lng,lat" into the #point div. The confirm button takes the
 * value either from the text box, after a pattern check, or from that div's HTML. It stores the
 * value in Point and closes the form with DialogResult.OK.
 */
using Tiger.MiddleWare.Models;
using Tiger.Global;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class FrmMap : FrmNewBase
    {
        /// <summary>
        /// Text of the form "lng,lat". It is read while the page is built, spliced unquoted between
        /// BMap.Point's parentheses as two arguments, so set it before the form loads. It is
        /// overwritten with the chosen value just before the form closes with OK.
        /// </summary>
        public string Point;
        public FrmMap()
        {
            InitializeComponent();
        }

        private void FrmMap_Load(object sender, EventArgs e)
        {
            try
            {
                // The page is one string with no line breaks, so every appended script statement
                // must end in a semicolon or closing brace, or it runs into the next fragment.
                StringBuilder str = new StringBuilder();
                str.Append("<!DOCTYPE html>");
                str.Append("<html lang='zh-cn'>");
                str.Append("<head>");
                str.Append("<meta name='viewport' content='initial-scale=1.0, user-scalable=no' />");
                str.Append("<script type='text/javascript' src='http://api.map.baidu.com/api?v=2.0&ak=YOUR_BAIDU_MAP_AK'></script>");
                str.Append("<title>坐标拾取</title>");
                str.Append("</head>");
                str.Append("<body>");
                str.Append("<div id='allmap'></div>");
                str.Append("<div id='point'></div>");
                str.Append("</body>");
                str.Append("</html>");
                str.Append("<script type='text/javascript'>");
                //创建和初始化地图函数：
                str.Append("function initMap(){");
                //创建地图函数：
                str.Append("createMap();");
                //创建地图
                str.Append("setMapEvent();");
                //设置地图事件
                str.Append("addMapControl();");
                //向地图添加控件
                str.Append("}");
                //创建地图函数：
                str.Append("function createMap(){");
                // map is local to createMap. Copying it to window.map makes it the global that
                // setMapEvent, addMapControl and the onload handler use, which is why initMap
                // calls createMap before the other two.
                str.Append("var map = new BMap.Map('allmap');");
                // 创建Map实例
                str.Append("var point = new BMap.Point(116.39847, 39.90716);");
                // 创建点坐标
                str.Append(@"map.centerAndZoom(point,15);");
                // 初始化地图,设置中心点坐标和地图级别
                str.Append("window.map = map");
                //将地图的引用赋给map
                str.Append("}");
                //地图事件设置函数：
                str.Append("function setMapEvent(){");
                // Only warns; the remaining map setup still runs when canvas is unsupported.
                str.Append("if (!document.createElement('canvas').getContext) alert('您的浏览器不支持使用HTML5来绘制地图');");
                //判断浏览区是否支持canvas
                str.Append("map.enableDragging();");
                //启用地图拖拽事件，默认启用(可不写)
                str.Append("map.enableScrollWheelZoom();");
                //启用地图滚轮放大缩小
                str.Append("map.enableDoubleClickZoom();");
                //启用鼠标双击放大，默认启用(可不写)
                str.Append("map.enableKeyboard();");
                // 启用键盘上下左右键移动地图
                str.Append("}");
                //地图控件添加函数：
                str.Append("function addMapControl(){");
                //向地图中添加缩放控件
                str.Append("var ctrl_nav = new BMap.NavigationControl({ anchor: BMAP_ANCHOR_TOP_LEFT, type: BMAP_NAVIGATION_CONTROL_LARGE });");
                str.Append("map.addControl(ctrl_nav);");
                //向地图中添加缩略图控件
                str.Append("var ctrl_ove = new BMap.OverviewMapControl({ anchor: BMAP_ANCHOR_BOTTOM_RIGHT, isOpen: 1 });");
                str.Append("map.addControl(ctrl_ove);");
                //向地图中添加比例尺控件
                str.Append("var ctrl_sca = new BMap.ScaleControl({ anchor: BMAP_ANCHOR_BOTTOM_LEFT });");
                str.Append("map.addControl(ctrl_sca);");
                str.Append("}");
                //描绘折线函数：
                str.Append("function drawLine() {");
                //建立一个坐标数组
                str.Append("var arr = [");
                // Points are given longitude first, then latitude, as BMap.Point expects.
                str.Append("new BMap.Point(120.587804,31.253617),");
                str.Append("new BMap.Point(116.403119,39.919473),");
                str.Append("new BMap.Point(111.9312,39.368504),");
                str.Append("];");
                str.Append("var ply = new BMap.Polyline(");
                //创建一个线条
                str.Append("arr,");
                //线条的数组对象
                str.Append("{strokeColor:'red', strokeWeight:4, strokeOpacity:0.8}");
                //线条的属性
                str.Append(");");
                //将线对象追加到地图上
                str.Append("map.addOverlay(ply);");
                str.Append("}");
                //描绘多边形函数：
                str.Append("function drawPoly() {");
                //建立多边形坐标数组
                str.Append("var arr1 = [");
                str.Append("new BMap.Point(117.023 , 36.823),");
                str.Append("new BMap.Point(120.587804,31.253617),");
                str.Append("new BMap.Point(116.403119,39.919473),");
                str.Append("new BMap.Point(111.9312,39.368504)");
                str.Append("];");
                str.Append("var ply = new BMap.Polygon(");
                //创建一个多边形
                str.Append("arr1,");
                //多边形数组对象
                str.Append("{strokeColor:'red', strokeWeight:2, strokeOpacity:0.8}");
                //多边形的属性
                str.Append(");");
                //将多边形对象追加到地图上
                str.Append("map.addOverlay(ply);");
                str.Append("}");
                //描绘标注图标函数：
                str.Append(@"function drawMarker() {");
                //获取地图的中心点
                str.Append("var point = map.getCenter();");
                str.Append("var marker = new BMap.Marker(point);");
                //创建标注
                str.Append("map.addOverlay(marker);");
                //将标注添加到地图上
                str.Append("}");
                // Runs after the BMap script has loaded, so BMap is available and initMap can
                // create the map before the marker is placed.
                str.Append("window.onload=function(){");
                str.Append("initMap();");
                // Kept on window so the click handler moves this same marker instead of adding a
                // new overlay per click.
                str.Append("window.marker = new BMap.Marker(new BMap.Point(" + Point + "));");
                str.Append("window.map.addOverlay(window.marker);");
                str.Append("window.map.centerAndZoom(new BMap.Point(" + Point + "),15);");
                // Seeds #point with the incoming value, so btn_enter_Click still finds a
                // coordinate if the user never clicks the map.
                str.Append("document.getElementById('point').innerHTML = '" + Point + "';");
                str.Append("window.map.addEventListener('click', function(e) {");
                str.Append("window.marker.setPosition(new BMap.Point(e.point.lng, e.point.lat));");
                str.Append(@"var myGeo = new BMap.Geocoder();");
                // A click at 121.504, 39.212 writes "121.504,39.212", the same shape the text box
                // pattern accepts and Point expects.
                str.Append(@"document.getElementById('point').innerHTML = e.point.lng + ',' + e.point.lat");
                str.Append("});");
                str.Append("};");
                // Setting DocumentText loads the page asynchronously; the onload script runs only
                // after loading finishes.
                webBrowser1.DocumentText = str.ToString();
            }
            catch (Exception ex)
            {
                // Any failure while building or assigning the page is shown to the user instead of
                // propagating out of Load.
                MessageBox.Show(ex.Message);
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Asks the loaded page to run a script function named setCenter with two numbers,
            // longitude first.
            webBrowser1.Document.InvokeScript("setCenter", new object[] { 121.504, 39.212 });
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            string msg;
            try
            {
                // An empty text box short-circuits the check, so the "use the text box?" question
                // is skipped and the user goes straight to the label prompt. Declining the text
                // box also leads there.
                if (string.IsNullOrEmpty(textBox1.Text)
                    || MessageBox.Show("是否采纳输入框中的坐标数据？", "是否确认？", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    if (MessageBox.Show("没有输入坐标数据，是否采纳标签上的数据 " + webBrowser1.Document.GetElementById("point").InnerHtml + " ？", "是否确认？", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The label prompt reads the coordinate from the #point div that the map
                        // script maintains. Answering No leaves Point unchanged and keeps the form
                        // open.
                        this.Point = webBrowser1.Document.GetElementById("point").InnerHtml;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    return;
                }
                msg = "";
                // The pattern requires digits with an optional decimal part, one comma, then
                // digits, dots or slashes. For example, "121.504,39.212" passes, while "121.504"
                // or "a,1" fail.
                if (RegexHelper.CheckRegexVal(@"^\d+(\.\d+)?[,][\d/.]+$", textBox1.Text, 1, ref msg))
                {
                    this.Point = textBox1.Text;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // msg is filled by the helper through the ref argument; the form stays open so
                    // the user can correct the input.
                    MessageBox.Show(msg);
                    return;
                }
            }
            catch (Exception)
            {
                // Any exception in the steps above, such as the page document not being ready,
                // falls back to offering the map label's value.
                if (MessageBox.Show("输入坐标数据有异常，" + textBox1.Text + " 是否采纳标签上的数据？", "是否确认？", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.Point = webBrowser1.Document.GetElementById("point").InnerHtml;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                return;
            }

        }
    }
}
