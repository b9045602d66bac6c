/*
 * Loads the ESale connection settings from the database once, when the class is first used, and
 * exposes static ESale operations for ordering, users, returns, cashiers and stock. The static
 * constructor calls GetESaleInfo, which fills the shared _ESaleInfo from rows that pair a value
 * with a category tag. Each public operation creates its own result object and returns it. If an
 * operation throws, the error is logged to the database under the TantionWxin tag and the result
 * carries a failure message. A private reflection helper turns an object's properties into a flat
 * key/value string.
 */
using System;
using System.Text;
using Tiger.Utility;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using System.Data;
using System.Reflection;

namespace Tiger.MiddleWare.Service.BLL.ESale
{
    public static class ESaleHelper
    {

        /// <summary>
        /// Shared by every caller for the life of the process; it is written only by GetESaleInfo,
        /// which runs from the static constructor.
        /// </summary>
        private static ESaleInfo _ESaleInfo;

        static ESaleHelper()
        {
            // This runs once, before the first access to any ESaleHelper member. The loader
            // catches and logs its own errors, and its true/false result is not checked here.
            GetESaleInfo();
        }
        #region 私有
        /// <summary>
        /// 查询易收接口URL
        /// </summary>
        private static bool GetESaleInfo()
        {
            try
            {
                // A fresh instance is assigned before any query runs, so if loading fails part
                // way, the settings not yet read keep their default values.
                _ESaleInfo = new ESaleInfo();
                // The reader below runs on this connection, so it is opened first. The using block
                // disposes the connection whether the loop finishes or throws.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // The query template is filled with two empty strings for its two
                    // placeholders. Each returned row gives a value in column 0 and a category tag
                    // in column 1.
                    IDataReader dr = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, string.Format(ConstantValue.pos_getESaleURL, "", ""));
                    while (dr.Read())
                    {
                        // This is assigned for every row, so after the loop it holds column 0 of
                        // the last row read, whatever that row's tag.
                        _ESaleInfo.HXPosUrl = dr.GetString(0).Trim();
                        // 取分类编码
                        string uptype = dr.GetString(1).ToLower().Trim();
                        // The tag was lower-cased and trimmed, so " Login" and "LOGIN" both match.
                        // Rows whose tags match none of the three checks only update HXPosUrl.
                        if (uptype == "login")
                        {
                            _ESaleInfo.HXLogionUrl = dr.GetString(0).Trim();
                        }

                        // If several rows carry the same tag, the later row overwrites the earlier
                        // value.
                        if (uptype == "shop")
                        {
                            _ESaleInfo.ShopID = dr.GetString(0).Trim();
                        }

                        if (uptype == "dept")
                        {
                            _ESaleInfo.ShopAuthCode = dr.GetString(0).Trim();
                        }


                    }
                    // The reader is closed explicitly while the connection is still open, before
                    // the using block disposes the connection.
                    dr.Close();
                }


                return true;
            }
            catch (Exception ex)
            {
                // Any failure while connecting, querying or reading is logged here, and the loader
                // reports false.
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "查询易收URL错误: " + ex.ToString());
                return false;
            }
        }
        #endregion

        #region ESale-Order
        /// <summary>
        /// 登录接口 (WXIN-01-01)
        /// </summary>
        public static W82ZYLoginUser LoginIn(string branchNo, string terminalNo, string verData, string shopData, string timeData)
        {
            // The result is created before the try block, so callers get a non-null object on both
            // success and failure.
            W82ZYLoginUser result = new W82ZYLoginUser();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "易收登录时错误: " + ex.ToString());
                // A failed login is reported through Message and State = false on the returned
                // object; no exception reaches the caller.
                result.Message = "登录接口异常";
                result.State = false;
            }
            return result;
        }


        /// <summary>
        /// 退出接口 (WXIN-01-02)
        /// </summary>
        public static W82RetMsg LoginOut(string branchNo, string terminalNo, string verData, string shopData, string timeData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "易收退出时错误: " + ex.ToString());
                // W82RetMsg carries its error text in Msg, not Message as W82ZYLoginUser does.
                // State is set to false to mark the failure.
                result.Msg = "退出接口异常";
                result.State = false;
            }
            return result;
        }


        /// <summary>
        /// 订单提交成功接口(WXIN-01-03)
        /// </summary>
        public static  W82RetMsg SubmitTrade(string branchNo, string terminalNo,string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {
  
            }
            catch (Exception ex)
            {
                // Every operation logs under the same TantionWxin tag, with a message that names
                // the operation and includes the full exception text.
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "订单提交成功时错误: " + ex.ToString());
                result.Msg = "订单提交成功接口异常";
                result.State = false;
            }
            return result;
        }

        #endregion

        #region ESale_User

        /// <summary>
        /// 用户注册(WXIN-02-01)
        /// </summary>
        public static W82RetMsg RegeditUser(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "用户注册时错误: " + ex.ToString());
                result.Msg = "用户注册接口异常";
                result.State = false;
            }
            return result;
        }



        /// <summary>
        /// 获取会员信息接口(WXIN-02-02)
        /// </summary>
        public static W82RetMsg GetEUserInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string addressData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "获取会员信息时错误: " + ex.ToString());
                result.Msg = "获取会员信息接口异常";
                result.State = false;
            }
            return result;
        }



        /// <summary>
        /// 重置密码接口(WXIN-02-03)
        /// </summary>
        public static W82RetMsg ResCustomerPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "重置会员密码时错误: " + ex.ToString());
                result.Msg = "重置会员密码接口异常";
                result.State = false;
            }
            return result;
        }

        #endregion

        #region Esale Return-Order

        /// <summary>
        /// 连接逍客计算退货单价格
        /// </summary>
        public static CalculatorReturnOrderInfo ReturnCalculator(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string addressData, string cartData)
        {
            // CalculatorReturnOrderInfo is returned in every case. Callers must inspect its
            // Message to detect a failure.
            CalculatorReturnOrderInfo result = new CalculatorReturnOrderInfo();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "逍客计算退货时错误: " + ex.ToString());
                // Only Message is set on failure here. Unlike the W82RetMsg-based operations, no
                // State flag is assigned.
                result.Message = "逍客计算退货接口异常";
            }
            return result;
        }

        /// <summary>
        /// 提交退货单(E-WXIN接口)(WXIN-01-04)
        /// </summary>
        public static W82RetMsg SubmitReturnRecord(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData)
        {
            // Submitting a return follows the same contract as SubmitTrade: a W82RetMsg whose
            // State is false and whose Msg is set when an exception occurs.
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "易收提交退货单时错误: " + ex.ToString());
                result.Msg = "易收提交退货单接口异常";
                result.State = false;
            }
            return result;
        }


        #endregion





        /// <summary>
        /// 收银员修改密码(WXIN-US-01)
        /// </summary>
        public static W82RetMsg ChangeCasherPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData)
        {
            // Cashier password changes follow the shared pattern: the caller always receives a
            // W82RetMsg and checks State and Msg.
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "收银员修改密码时错误: " + ex.ToString());
                result.Msg = "收银员修改密码接口异常";
                result.State = false;
            }
            return result;
        }

        /// <summary>
        /// 台账增加接口(WXIN-US-02)
        /// </summary>
        public static W82RetMsg AddOrModifyCasherInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData)
        {
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "台账增加接口错误: " + ex.ToString());
                result.Msg = "台账增加接口异常";
                result.State = false;
            }
            return result;
        }


        /// <summary>
        /// 库存修改通知提交(WXIN-0211-01)
        /// </summary>
        public static W82RetMsg AddStorageInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData)
        {
            // Stock-change notifications return failure through State and Msg rather than by
            // throwing.
            W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "库存修改通知提交错误: " + ex.ToString());
                result.Msg = "库存修改通知提交异常";
                result.State = false;
            }
            return result;
        }



        /// <summary>
        /// 商品库存查询接口(WXIN-0211-02)
        /// </summary>
        public static W82RetMsg AddGoodsStocksInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData)
        {
           // Despite the Add prefix, this is the stock query operation; failures are reported
           // through State and Msg like the others.
           W82RetMsg result = new W82RetMsg();
            try
            {

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "商品库存查询错误: " + ex.ToString());
                result.Msg = "商品库存查询接口异常";
                result.State = false;
            }
            return result;
        }

          #region 私有
        /// <summary>
        /// 将对象转为字符串
        /// </summary>
        private static bool GetObjectToString(object obj, ref string val)
        {
            try
            {
                // The output is cleared first, so after a failure val holds either "" or the text
                // built before the exception.
                val = "";
                // Every public property is included, in the order reflection returns them. A null
                // obj throws here, which is caught, logged, and reported as false.
                PropertyInfo[] properties = obj.GetType().GetProperties();

                for (int properityIndex = 0; properityIndex < properties.Length; properityIndex++)
                {
                    PropertyInfo properity = properties[properityIndex];
                    // A property whose getter throws aborts the whole conversion through the catch
                    // below.
                    object value = properity.GetValue(obj, null);

                    // A null value concatenates as empty text. For example, A = 1 and B = null
                    // produce "{Key:A,Value:1}{Key:B,Value:}".
                    val += "{Key:" + properity.Name + ",Value:" + value + "}";
                }
                // The trailing "||" is appended after the last property, so an object with no
                // properties yields just "||".
                val += "||";
                return true;
            }
            catch (Exception ex)
            {
                // Conversion errors are logged under the same tag as the ESale operations, and the
                // method returns false.
                GlobalHelper._Global.WriterErrorLogToDataBase(UpdateConstInfoValue.TantionWxin, "对象转换字符串出错" + ex.ToString());
                return false;
            }
        }
        #endregion


    }
}
