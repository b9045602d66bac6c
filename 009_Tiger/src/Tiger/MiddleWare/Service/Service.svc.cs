/*
 * Exposes three public entry points that take a type code plus seven string and two byte-array
 * parameters and return a byte array, a JSON string or a plain string. Each forwards to a matching
 * method with the suffix 2 and turns any exception into a database error-log entry plus an empty
 * result. Only the byte entry point handles one type code itself, building a two-dimensional
 * barcode from par1. The rest of the partial class is a set of static, non-inlined one-line
 * helpers that cast object arguments to concrete types and pass them to business helpers, rights
 * flags, payment helpers and basic string, date and number operations.
 */
using System;
using System.Linq;
using Tiger.MiddleWare;
using System.Threading;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Threading;
    using ICSharpCode.SharpZipLib.Zip;
    using Tiger.MiddleWare.Models;
    using Tiger.Utility;
    using Tiger.Utility.DbAccess;
    using Tiger.NewHandler;
    using Tiger.NewHandler.Handler;

    public abstract partial class MiddleWareBase : IMiddleWare
    {
        /// <summary>
        /// On failure this returns a zero-length array instead of throwing, whether the barcode
        /// builder reports failure or anything throws. A caller has to treat an empty array as an
        /// error. A successful call returns whatever the barcode builder or TigerActionBackByte2
        /// produced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] TigerActionBackByte(string type, string par1, string par2, string par3,
                                                   string par4, string par5, string par6, string par7,
                                                   byte[] par8, byte[] par9)
        {
            byte[] bytes=null;
            try
            {
                // The null-or-empty test short-circuits, so an empty or null type goes straight to
                // TigerActionBackByte2. Only an exact, case-sensitive match with string resource
                // 16548 takes the barcode branch.
                if (!string.IsNullOrEmpty(type) && type == (string)GetStringResource(16548))
                {
                    //获取条码byte
                    byte[] bc = null;
                    // ErrMsg starts empty and Create2BarCode fills it by reference, so the log
                    // line below carries the builder's own error text.
                    string ErrMsg = "";

                    // Create2BarCode reports success through its return value and hands the image
                    // back through bc. On failure the log message puts resources 16582 and 16590
                    // around par1 and ErrMsg, so the entry records which input failed.
                    if (!Tiger.Global.BarCodeHelper.Create2BarCode(par1, ref ErrMsg, ref bc))
                    {
                        GlobalHelper._Global.WriterErrorLogToDataBase((string)GetStringResource(16564), (string)GetStringResource(16582) + par1 + (string)GetStringResource(16590) + ErrMsg);
                        // A zero-length array, not null, marks the failure to the caller.
                        bytes = new byte[0];
                    }
                    else
                    {
                        // The array from the builder is returned as is.
                        bytes = bc;
                    }
                }
                else
                {
                    // All ten parameters go unchanged to TigerActionBackByte2. If that returns an
                    // object that is not a byte array, the cast throws InvalidCastException, and
                    // the catch below turns it into an empty array.
                    bytes = (byte[])TigerActionBackByte2(type, par1, par2, par3, par4, par5, par6, par7, par8, par9);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, under title resource 16564 with prefix 16610. If the
                // logging call itself throws, that exception leaves this method, because nothing
                // catches inside the catch block.
                GlobalHelper._Global.WriterErrorLogToDataBase((string)GetStringResource(16564), (string)GetStringResource(16610) + ex.Message);
                bytes = new byte[0];
            }
            return bytes;
        }
        /// <summary>
        /// Forwards to TigerActionBackJson2 and casts the result to string, so a null result comes
        /// back as null. Any exception, including a failed cast, is logged and becomes the empty
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string TigerActionBackJson(string type, string par1, string par2, string par3,
                                                          string par4, string par5, string par6, string par7,
                                                          byte[] par8, byte[] par9)
        {
            string bytes = "";
            try
            {
                bytes = (string)TigerActionBackJson2(type, par1, par2, par3, par4, par5, par6, par7, par8, par9);

            }
            catch (Exception ex)
            {
                // This uses the same title 16564 and prefix 16610 as the byte and string entry
                // points, so a log entry alone does not show which of the three entry points
                // failed.
                GlobalHelper._Global.WriterErrorLogToDataBase((string)GetStringResource(16564), (string)GetStringResource(16610) + ex.Message);
                bytes = "";
            }
            return bytes;
        }
        /// <summary>
        /// Follows the same pattern as the JSON entry point, but forwards to TigerActionBackStr2.
        /// Null passes through, and any exception becomes the empty string after logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string TigerActionBackStr(string type, string par1, string par2, string par3,
                                                 string par4, string par5, string par6, string par7,
                                                 byte[] par8, byte[] par9)
        {
            string re = "";
            try
            {
                re = (string)TigerActionBackStr2(type, par1, par2, par3, par4, par5, par6, par7, par8, par9);
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase((string)GetStringResource(16564), (string)GetStringResource(16610) + ex.Message);
                re = "";
            }
            return re;
        }

        /// <summary>
        /// InitializeStatic runs once per application domain, before the first instance is created
        /// or any static member is used. If it throws, later uses of the type throw
        /// TypeInitializationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static MiddleWareBase()
        {
            InitializeStatic();
        }

        /// <summary>
        /// Blocks the calling thread for the whole interval. Inside a service call, this holds the
        /// request's thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// The object-typed helpers from here on share one rule: each casts its arguments to the
        /// concrete type it needs. An argument of the wrong type throws InvalidCastException, and a
        /// null target for a member access throws NullReferenceException. Here the argument must be
        /// a GlobalHelper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDbHelper(object global)
        {
            return ((Tiger.MiddleWare.Business.GlobalHelper)global).GetDBHelper();
        }

        /// <summary>
        /// Returns the connection check result of the given DbExecutor as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TestDbConnection(object executor)
        {
            return ((DbExecutor)executor).TestConnection();
        }

        /// <summary>
        /// Returns whatever zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb yields for the id,
        /// typed as object. This is why the entry points above cast each resource to string before
        /// comparing or concatenating it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringResource(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }

        /// <summary>
        /// Wraps the instance logging call so static code can call it with untyped arguments. It
        /// returns the logger's result boxed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object WriteErrorLogToDatabase(object global, object title, object message)
        {
            return ((Tiger.MiddleWare.Business.GlobalHelper)global).WriterErrorLogToDataBase((string)title, (string)message);
        }

        /// <summary>
        /// Returns the Instance member of DBUpdate.SqlDefinitions as object. ProcDefinitions and
        /// FuncDefinitions below follow the same shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSqlDefinitions()
        {
            return DBUpdate.SqlDefinitions.Instance;
        }

        /// <summary>
        /// The argument must be a MiddleWareArgs, and only its Product member is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProduct(object args)
        {
            return ((MiddleWareArgs)args).Product;
        }

        /// <summary>
        /// The argument must be a ProductInfo. A Product value from GetProduct works here only if
        /// it actually holds that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Utility.Product.ProductType GetProductType(object product)
        {
            return ((Tiger.Utility.Product.ProductInfo)product).ProductType;
        }

        /// <summary>
        /// string.Concat treats a null operand as empty, so ConcatStrings(null, "x") gives "x". An
        /// argument that is not a string still throws on the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProcDefinitions()
        {
            return DBUpdate.ProcDefinitions.Instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFuncDefinitions()
        {
            return DBUpdate.FuncDefinitions.Instance;
        }

        /// <summary>
        /// The SQL text and target file name are cast to string, and mode is passed unchanged to
        /// GenerateDbfBySql.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDbfFromSql(object sql, object fileName, int mode)
        {
            return DirectSqlAccessUtility.GenerateDbfBySql((string)sql, (string)fileName, mode);
        }

        /// <summary>
        /// Only the top-level Message is returned. Inner exception text is not included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        /// <summary>
        /// Each rights helper reads one bool flag from a RightsInfo. The same holds for
        /// HasSweepstake, CanSaveCardPay, HasIntegralPay and HasOkPay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasCoinPurses(object rights)
        {
            return ((RightsInfo)rights).CoinPurses;
        }

        /// <summary>
        /// The three strings reach LQBHandler.GetCardInfo in the order given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FetchCardInfo(object first, object second, object third)
        {
            return LQBHandler.GetCardInfo((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// The three identifiers are cast to string, while the decimal integral amount is passed
        /// without boxing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82NewRetMsg EditVipCardIntegral(object first, object second, object third, decimal integral)
        {
            return Service.BLL.VipCardHelper.EditVipCardIntegral((string)first, (string)second, (string)third, integral);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasSweepstake(object rights)
        {
            return ((RightsInfo)rights).Sweepstake;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanSaveCardPay(object rights)
        {
            return ((RightsInfo)rights).SaveCardPay;
        }

        /// <summary>
        /// The card number must be a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82SaveCardInfo GetSaveCardInfo(object cardNo)
        {
            return BLL.SaveCardHelper.GetSaveCardInfo((string)cardNo);
        }

        /// <summary>
        /// Arguments are forwarded in order: five strings, then payAmt and residualAmount, then the
        /// sixth string. All string slots are typed object, so the compiler cannot catch two
        /// swapped arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg SaveCardPayment(object first, object second, object third, object fourth, object fifth, decimal payAmt, decimal residualAmount, object sixth)
        {
            return BLL.SaveCardHelper.SaveCardPay((string)first, (string)second, (string)third, (string)fourth, (string)fifth, payAmt, residualAmount, (string)sixth);
        }

        /// <summary>
        /// Same ordering rule as SaveCardPayment: four strings, the decimal payAmt, then the last
        /// string, all sent to ICRMSavePay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg SaveIcrmPayment(object first, object second, object third, object fourth, decimal payAmt, object fifth)
        {
            return BLL.SaveCardHelper.ICRMSavePay((string)first, (string)second, (string)third, (string)fourth, payAmt, (string)fifth);
        }

        /// <summary>
        /// Three string arguments are passed in order to EditSaveCardInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditSaveCardInfo(object first, object second, object third)
        {
            return BLL.SaveCardHelper.EditSaveCardInfo((string)first, (string)second, (string)third);
        }


        /// <summary>
        /// The three decimals addAmount, realAmount and ResidualAmount sit between the first two
        /// strings and the last one, matching the order of SaveCardCharge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg SaveCardCharge(object first, object second, decimal addAmount, decimal realAmount, decimal ResidualAmount, object third)
        {
            return BLL.SaveCardHelper.SaveCardCharge((string)first, (string)second, addAmount, realAmount, ResidualAmount, (string)third);
        }

        /// <summary>
        /// The branch number must be a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82BranchStock GetBranchStock(object branchNo)
        {
            return BLL.PELVORAPortHelper.GetBranchStock((string)branchNo);
        }


        /// <summary>
        /// The class, brand and unit helpers that follow all forward string arguments to
        /// PELVORAPortHelper. Edit and insert take two strings, and delete takes one number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditClassInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.EditClassInfo((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg DeleteClassInfo(object classNo)
        {
            return BLL.PELVORAPortHelper.DeleteClassInfo((string)classNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertClassInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.InsertClassInfo((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditBrandInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.EditBrandInfo((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg DeleteBrandInfo(object brandNo)
        {
            return BLL.PELVORAPortHelper.DeleteBrandInfo((string)brandNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertBrandInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.InsertBrandInfo((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditUnitInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.EditUnitInfo((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg DeleteUnitInfo(object unitNo)
        {
            return BLL.PELVORAPortHelper.DeleteUnitInfo((string)unitNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertUnitInfo(object first, object second)
        {
            return BLL.PELVORAPortHelper.InsertUnitInfo((string)first, (string)second);
        }

        /// <summary>
        /// keys must be a string array, not a single string. The supplier record is already typed
        /// and passes without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditSupInfo(object keys, W82HLSupInfo newSupInfo)
        {
            return BLL.PELVORAPortHelper.EditSupInfo((string[])keys, newSupInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg DeleteSupInfo(object supNo)
        {
            return BLL.PELVORAPortHelper.DeleteSupInfo((string)supNo);
        }


        /// <summary>
        /// keys must be a string array, and itemInfo must be a W82ItemInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditItemInfo(object keys, object itemInfo)
        {
            return BLL.PELVORAPortHelper.EditItemInfo((string[])keys, (W82ItemInfo)itemInfo);
        }

        /// <summary>
        /// The argument must be an actual W82ItemInfo array. A list or other collection throws
        /// InvalidCastException on the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertItemInfos(object itemInfos)
        {
            return BLL.PELVORAPortHelper.InsertItemInfos((W82ItemInfo[])itemInfos);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertItemInfo(object itemInfo)
        {
            return BLL.PELVORAPortHelper.InsertItemInfo((W82ItemInfo)itemInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg DeleteItemInfo(object itemNo)
        {
            return BLL.PELVORAPortHelper.DeleteItemInfo((string)itemNo);
        }






        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasIntegralPay(object rights)
        {
            return ((RightsInfo)rights).IntegralPay;
        }

        /// <summary>
        /// The VIP card lookup returns the same W82SaveCardInfo type as the save-card lookup, but
        /// it goes through VipCardHelper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82SaveCardInfo GetVipCardInfo(object cardNo)
        {
            return Service.BLL.VipCardHelper.GetVipCardInfo((string)cardNo);
        }

        /// <summary>
        /// The insert goes through ElementaryHelper.TYInsertIntoVipCardInfo rather than
        /// VipCardHelper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg InsertVipCardInfo(W82PublicVipInfo vipInfo)
        {
            return BLL.ElementaryHelper.TYInsertIntoVipCardInfo(vipInfo);
        }

        /// <summary>
        /// Whitespace-only text counts as non-empty, so " " gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyString(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        /// <summary>
        /// DateTime.Parse uses the current culture. Null throws ArgumentNullException, and text it
        /// cannot read throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDateTime(object value)
        {
            return DateTime.Parse((string)value);
        }

        /// <summary>
        /// keys must be a string array. The new card data passes already typed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg EditVipCardInfo(object keys, W82PublicVipInfo NewCardInfo)
        {
            return Service.BLL.VipCardHelper.EditVipCardInfo((string[])keys, NewCardInfo);
        }

        /// <summary>
        /// pwdType is passed as an int to VipLogin without change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg VipLogin(object cardNo, object password, int pwdType)
        {
            return Service.BLL.VipCardHelper.VipLogin((string)cardNo, (string)password, pwdType);
        }

        /// <summary>
        /// Argument order follows VipIntegralPay: three strings, payDate, two strings, payInt and
        /// payAmount, then the last string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static W82RetMsg VipIntegralPay(object first, object second, object third, DateTime payDate, object fourth, object fifth, decimal payInt, decimal payAmount, object sixth)
        {
            return Service.BLL.VipCardHelper.VipIntegralPay((string)first, (string)second, (string)third, payDate, (string)fourth, (string)fifth, payInt, payAmount, (string)sixth);
        }

        /// <summary>
        /// Casts the option name and client to string and calls GetSysOptionValue on the given
        /// GlobalHelper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSysOptionValue2(object global, object optionName, object client)
        {
            return ((Tiger.MiddleWare.Business.GlobalHelper)global).GetSysOptionValue((string)optionName, (string)client);
        }

        /// <summary>
        /// Reads OrderRsaHandler.Action fresh on every call, so changes to it are seen right away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOrderRsaAction()
        {
            return OrderRsaHandler.Action;
        }

        /// <summary>
        /// The upper bound of Random.Next is exclusive, so NextRandom(r, 1, 10) returns 1 through
        /// 9. A minValue greater than maxValue throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int NextRandom(object random, int minValue, int maxValue)
        {
            return ((Random)random).Next(minValue, maxValue);
        }

        /// <summary>
        /// The implicit int-to-decimal conversion is exact, so 7 becomes 7m.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ToDecimal(int value)
        {
            return value;
        }

        /// <summary>
        /// Decimal multiplication keeps the scale, so 2.5m times 4m gives 10.0m. A result past the
        /// decimal range throws OverflowException instead of wrapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal MultiplyDecimal(decimal first, decimal second)
        {
            return first * second;
        }

        /// <summary>
        /// The object arguments pass to Alipay2SubmitPartialOrder without casts. Only the amount is
        /// typed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82PartialOrderResult SubmitAlipayPartialOrder(object first, object second, decimal amount, object third, object fourth, object fifth, object sixth)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitPartialOrder(first, second, amount, third, fourth, fifth, sixth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82QueryResult QueryAlipayOrder(object orderNo)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.QueryOrder((string)orderNo);
        }

        /// <summary>
        /// The order number reaches CancelOrder as object, without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82CancelResult CancelAlipayOrder(object orderNo)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.CancelOrder(orderNo);
        }

        /// <summary>
        /// This overload and the next call different ReFundOrder overloads, chosen by argument
        /// count: two identifiers here, three in RefundAlipayOrderWithId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82RefundResult RefundAlipayOrder(object first, object second, decimal amount)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.ReFundOrder(first, second, amount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82RefundResult RefundAlipayOrderWithId(object first, object second, object third, decimal amount)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.ReFundOrder(first, second, third, amount);
        }

        /// <summary>
        /// The three arguments pass uncast to QueryReFundOrder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82QueryResult QueryAlipayRefund(object first, object second, object third)
        {
            return BLL.Alipay.SubmitOrderAndPayHelper.QueryReFundOrder(first, second, third);
        }

        /// <summary>
        /// Wechat3SubmitOrderAndPay is an instance method, so the first argument must be a
        /// MiddleWareBase instance. The remaining object arguments are cast to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82OrderResult SubmitWechatOrderAndPay(object service, object first, object second, decimal amount, object third, object fourth, object fifth, object sixth)
        {
            return ((MiddleWareBase)service).Wechat3SubmitOrderAndPay((string)first, (string)second, amount, (string)third, (string)fourth, (string)fifth, (string)sixth);
        }

        /// <summary>
        /// Needs a MiddleWareBase instance as its first argument, like the previous helper, but
        /// forwards only five strings and sheetAmt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82PartialOrderResult SubmitWechatPartialOrder2(object service, object first, object second, decimal sheetAmt, object third, object fourth, object fifth)
        {
            return ((MiddleWareBase)service).Wechat2SubmitPartialOrdery((string)first, (string)second, sheetAmt, (string)third, (string)fourth, (string)fifth);
        }

        /// <summary>
        /// Unlike the two previous helpers, this one needs no service instance. It passes its
        /// object arguments uncast to the static Wechat helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Tiger.Alipay.Trade.W82PartialOrderResult SubmitWechatPartialOrderViaHelper(object first, object second, decimal sheetAmt, object third, object fourth, object fifth)
        {
            return BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitPartialOrdery(first, second, sheetAmt, third, fourth, fifth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasOkPay(object rights)
        {
            return ((RightsInfo)rights).OkPay;
        }

        /// <summary>
        /// Trim removes leading and trailing white space only, so "  a b " becomes "a b". A null
        /// argument throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object value)
        {
            return ((string)value).Trim();
        }
    }
}
