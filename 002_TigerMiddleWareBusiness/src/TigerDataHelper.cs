/*
 * Posts requests to a remote platform over HTTP, turns the replies into result objects or model
 * values, and switches between a fixed set of base addresses when calls throw. Every request
 * method builds its URL from the static FirstNetWork plus a path from TigerGlobalConfig. On an
 * exception it reports to DoMainTest and calls itself again with requestNumber raised by one,
 * stopping after the fourth attempt. DoMainTest counts failures in a static list and moves
 * FirstNetWork to the next numbered address on every fifth report, so later retries and every
 * instance use the new base. Upgrades take two steps: GetTigerSoftUpgradeInfo fetches the new
 * version's description, then the public GetTigerSoftUpgradeContentInfo downloads it chunk by
 * chunk, reports progress through _UpgradeInfo and writes the joined bytes to a file under the
 * application base directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using Tiger.MiddleWare.Models;
using Tiger.Global;
using Tiger.MiddleWare;
using System.ServiceProcess;
using System.Security;
using TigerData.Client.Model;
using System.Reflection;
using System.ServiceModel.Channels;

namespace Tiger.MiddleWare.Business
{
    /// <summary>
    /// The address table and the upgrade event belong to each instance, but the current base
    /// address and the failure list are static. A switch triggered through one instance therefore
    /// changes the address that every instance and the internal NetWork property see.
    /// </summary>
    public class TigerDataHelper
    {
        /// <summary>
        /// 自动执行处理
        /// </summary>
        ActionHandler _ActoinHandler;
        /// <summary>
        /// 云平台URL
        /// </summary>
        string MainUrl;
        /// <summary>
        /// 第一次连接的网络地址
        /// </summary>
        static string FirstNetWork = @"http://primary.service.example:5161";
        /// <summary>
        /// 当前使用的云平台地址（静态的 Tiger.NewHandler.Tools.TigerDataHelper 共用）
        /// </summary>
        internal static string NetWork { get { return FirstNetWork; } }
        /// <summary>
        /// 可用地址集合
        /// </summary>
        Dictionary<int, string> NetWorks = new Dictionary<int, string>();
        /// <summary>
        /// 升级信息通知
        /// </summary>
        public EventHandler<UpgradeArgs> _UpgradeInfo;

        /// <summary>
        /// Keys must run 1 to 4 with no gaps, and the largest key must equal NetWorks.Count.
        /// DoMainTest moves from key k to k+1 and wraps around once the current key equals the
        /// count. The constructor does not reset the static FirstNetWork, so a new instance keeps
        /// whatever address earlier failures selected.
        /// </summary>
        public TigerDataHelper()
        {
            MainUrl = "";

            // Key 4 is inserted first, but insertion order does not matter. The rotation looks
            // entries up by key and by value, not by position.
            NetWorks.Add(4, @"http://203.0.113.10:2007");

            NetWorks.Add(1, @"http://primary.service.example:5161");

            NetWorks.Add(2, @"http://localhost:3932/");

            NetWorks.Add(3, @"http://backup.service.example/WebSite/");

            MainUrl = @"http://platform.service.example/";
        }
        /// <summary>
        /// 协处理器测试信息添加
        /// </summary>
        static List<bool> TestLogs = new List<bool>();

        /// <summary>
        /// Called from every request method's catch block, just before it retries, so the retry may
        /// already use a different base address. The msg argument only identifies the call site;
        /// the decision depends solely on how many failures were recorded.
        /// </summary>
        public void DoMainTest(string msg)
        {
            try
            {
                // One false entry is added per reported failure. The list is static, so failures
                // from every instance and every request method count toward the same total.
                TestLogs.Add(false);
                // A count above 4 means this is the fifth failure since the list was last cleared.
                if (TestLogs.Count()>4)
                {
                    // Every entry in the list is false, so with five entries this check always
                    // passes. In effect, the address changes on every fifth failure.
                    if (TestLogs.FindAll(m=>m==false).Count()>2)
                    {
                        //当前主域名两次连接没有动态域名
                        //那么开始遍历
                        if (NetWorks.First(m=>m.Value==FirstNetWork).Key!= NetWorks.Count)
                        {
                            // The current address is not at the highest key, so the entry one key
                            // above it is taken. For example, key 2 becomes key 3. If FirstNetWork
                            // matches no value, First throws, the catch swallows the exception,
                            // and the list is not cleared.
                            var key= NetWorks.First(m=>m.Value==FirstNetWork).Key;
                            var value = NetWorks.First(m=>m.Key==key+1).Value;
                            FirstNetWork = value;
                        }
                        else
                        {
                            // The current key equals NetWorks.Count, so the address wraps back to
                            // its starting value, which is the same string stored under key 1.
                            // Starting at key 1, the cycle is 1, 2, 3, 4, then back to 1, with
                            // five failures per step.
                            FirstNetWork = @"http://primary.service.example:5161";
                        }
                    }
                    // Clearing the list starts a fresh window, so the next switch needs five new
                    // failures.
                    TestLogs.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The binding is built once by GetBinding and the same instance is reused on later calls.
        /// </summary>
        private BasicHttpBinding _ClientBindIng;

        /// <summary>
        /// Lazily creates a BasicHttpBinding with buffer and reader quotas raised to their largest
        /// values: long.MaxValue for the two long-typed limits and int.MaxValue (2147483647) for
        /// the rest, so very large replies are accepted. Any exception during setup makes the
        /// method return null.
        /// </summary>
        private BasicHttpBinding GetBinding()
        {
            try
            {
                // Only the first call configures the binding. Later calls skip this block and
                // return the cached instance unchanged.
                if (_ClientBindIng == null)
                {
                    _ClientBindIng = new BasicHttpBinding();
                    //最多消息体长度
                    _ClientBindIng.MaxBufferPoolSize = long.MaxValue;
                    //接收数据最大长度
                    _ClientBindIng.MaxReceivedMessageSize = long.MaxValue;
                    //缓冲区大小
                    _ClientBindIng.MaxBufferSize = 2147483647;
                    //最大用于处理消息的XML 元素的个数和深度
                    //单一数组的长度
                    _ClientBindIng.ReaderQuotas.MaxArrayLength = 2147483647;
                    //Base64编码字节数组、二进制编码字节数组、非文本类型的数组或者消息长度
                    _ClientBindIng.ReaderQuotas.MaxBytesPerRead = 2147483647;
                    //字符串的长度
                    _ClientBindIng.ReaderQuotas.MaxStringContentLength = 2147483647;
                    //xml 元素数节点最多深度
                    _ClientBindIng.ReaderQuotas.MaxDepth = 2147483647;
                    //表中字符的个数
                    _ClientBindIng.ReaderQuotas.MaxNameTableCharCount = 2147483647;
                    //超时时间
                    _ClientBindIng.OpenTimeout = TimeSpan.FromSeconds(30);
                    // Receiving and sending are each allowed 40 seconds, ten more than opening the
                    // connection.
                    _ClientBindIng.ReceiveTimeout = TimeSpan.FromSeconds(40);
                    _ClientBindIng.SendTimeout = TimeSpan.FromSeconds(40);
                    // In streamed mode, message bodies are read and written as streams rather than
                    // buffered whole. MaxBufferSize then limits only the buffered headers.
                    _ClientBindIng.TransferMode = TransferMode.Streamed;

                    // The action handler is created together with the binding, so it exists only
                    // after GetBinding has configured the binding once.
                    _ActoinHandler = new ActionHandler();
                }
                return _ClientBindIng;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// add Tiger支付宝第三方授权
        /// </summary>
        /// <param name="shop_id"></param>
        /// <returns></returns>
        private TigerData.ClientModels.ResultInfo AddAlipayOtherISVShopPayAuth1(string shop_id, bool httpsTls, int requestNumber = 1)
        {
            // This retry pattern is shared by all request methods. An exception anywhere in the
            // try block, whether from the POST or from JSON parsing, leads to DoMainTest and a
            // recursive call with requestNumber + 1, so a start of 1 allows at most four attempts.
            // A POST that returns false is not retried; it yields a failed ResultInfo instead.
            TigerData.ClientModels.ResultInfo result;
            try
            {
                string txt = "";
                // shop_id is concatenated into the body text as given. On success, the reply text
                // is written into txt through the ref parameter.
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetAlipayUrl,
                    @"{""shop_id"":" + shop_id,
                    Encoding.UTF8,
                    ref txt, httpsTls
                    ))
                {
                    // Here the reply is plain JSON mapped straight to ResultInfo, unlike the
                    // upgrade and announcement calls, which receive a JSON byte array.
                    result = Tiger.Global.JsonTools.JavaJsonToObject<TigerData.ClientModels.ResultInfo>(txt);
                }
                else
                {
                    result = new TigerData.ClientModels.ResultInfo(false, "连接服务器失败");
                }
            }
            catch (Exception oe)
            {
                // Reporting before the retry lets the recursive call below use an address
                // DoMainTest may just have switched.
                DoMainTest(oe.Message);

                // The fourth attempt has failed, so the method returns a failed result carrying
                // the exception message instead of throwing.
                if (requestNumber >= 4)
                {
                    result = new TigerData.ClientModels.ResultInfo(false, oe.Message);
                }
                else
                {
                    result = AddAlipayOtherISVShopPayAuth1(shop_id, httpsTls, requestNumber + 1);
                }
            }
            return result;
        }

        public W82NewRetMsg AddAlipayOtherISVShopPayAuth(string shopid, bool httpTls)
        {
            W82NewRetMsg retMsg;
            try
            {
                // Adapts ResultInfo to W82NewRetMsg. On success, State, RetValue and Message are
                // copied over; on failure, RetValue is set to an empty string and only the message
                // is passed on.
                TigerData.ClientModels.ResultInfo resultInfo = AddAlipayOtherISVShopPayAuth1(shopid, httpTls,1);
                if (resultInfo.State)
                {
                    retMsg = new W82NewRetMsg();
                    retMsg.State = true;
                    retMsg.RetValue = resultInfo.Result;
                    retMsg.Message = resultInfo.Message;
                    return retMsg;
                }
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.RetValue = "";
                retMsg.Message = resultInfo.Message;
                return retMsg;
            }
            catch (Exception oe)
            {
                // Only Message is assigned here; State is left at the value W82NewRetMsg gives it
                // on construction.
                retMsg = new W82NewRetMsg();
                retMsg.Message = oe.Message;
                return retMsg;
            }
        }
        /// <summary>
        /// add支付宝授权获取
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="httpsTls"></param>
        /// <returns></returns>
        public W82NewRetMsg GetAlipayAuth(string pid, bool httpsTls)
        {
            W82NewRetMsg retMsg;
            try
            {
                // Calls the private overload with an empty isv_appid. The two GetAlipayAuth
                // methods differ only in their parameter lists and return types.
                TigerData.ClientModels.ResultInfo resultInfo = GetAlipayAuth(pid, "", httpsTls, 1);
                if (resultInfo.State)
                {
                    retMsg = new W82NewRetMsg();
                    retMsg.State = true;
                    retMsg.RetValue = resultInfo.Result;
                    retMsg.Message = resultInfo.Message;
                    return retMsg;
                }
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.RetValue = "";
                retMsg.Message = resultInfo.Message;
                return retMsg;
            }
            catch (Exception oe)
            {
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                // Uses the exception's full ToString text, including type and stack trace, whereas
                // AddAlipayOtherISVShopPayAuth keeps only the message.
                retMsg.Message = oe.ToString();
                return retMsg;
            }
        }
        /// <summary>
        /// add支付宝授权获取
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        private TigerData.ClientModels.ResultInfo GetAlipayAuth(string pid, string isv_appid, bool httpsTls, int requestNumber = 1)
        {
            // Follows the same four-attempt retry as the other request methods. Only the final
            // failure message differs, because it carries a fixed prefix.
            TigerData.ClientModels.ResultInfo result;
            try
            {
                string txt = "";
                // pid and isv_appid are concatenated into the body between quote characters,
                // exactly as passed.
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetAlipayAuthUrl,
                    @"{""pid"":""" + pid + @""",""isv_appid"":""" + isv_appid,
                    Encoding.UTF8,
                    ref txt, httpsTls
                    ))
                {
                    result = Tiger.Global.JsonTools.JavaJsonToObject<TigerData.ClientModels.ResultInfo>(txt);
                }
                else
                {
                    result = new TigerData.ClientModels.ResultInfo(false, "连接服务器失败");
                }
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    // After the fourth failed attempt, the result carries the fixed failure prefix
                    // followed by the last exception's message.
                    result = new TigerData.ClientModels.ResultInfo(false, "获取支付宝授权信息失败:" + oe.Message);
                }
                else
                {
                    result = GetAlipayAuth(pid, isv_appid, httpsTls, requestNumber + 1);
                }
            }
            return result;
        }

        public W82NewRetMsg GetAlipaySmileAuth(string pid, bool httpstls)
        {
            W82NewRetMsg retMsg;
            try
            {
                // Same flow as GetAlipayAuth, except that it passes a fixed isv_appid string
                // instead of an empty one.
                TigerData.ClientModels.ResultInfo resultInfo = GetAlipayAuth(pid, "YOUR_ISV_APP_ID", httpstls, 1);
                if (resultInfo.State)
                {
                    retMsg = new W82NewRetMsg();
                    retMsg.State = true;
                    retMsg.RetValue = resultInfo.Result;
                    retMsg.Message = resultInfo.Message;
                    return retMsg;
                }
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.RetValue = "";
                retMsg.Message = resultInfo.Message;
                return retMsg;
            }
            catch (Exception oe)
            {
                retMsg = new W82NewRetMsg();
                retMsg.State = false;
                retMsg.Message = oe.ToString();
                return retMsg;
            }
        }

        /// <summary>
        /// 获取最新的版本信息
        /// </summary>
        /// <param name="oldSoftInfo"></param>
        /// <param name="httpstls"></param>
        /// <param name="requestNumber"></param>
        /// <returns></returns>
        public TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo GetTigerSoftUpgradeInfo(TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo oldSoftInfo, bool httpstls, int requestNumber = 1)
        {
            // Serializes the current version info into the request body. The reply is a JSON array
            // of bytes that ByteToObject turns into a ResultInfo whose Value carries the new
            // version's TigerSoftWareInfo.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetTigerSoftUpgradeInfo,
                    @"{""TigerSoftWareInfo"":" + Tiger.Global.JsonTools.JavaObjectToJson(oldSoftInfo),
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {
                    // Decoding takes two steps: the text is parsed as a List<byte>, converted to
                    // byte[], and that array is deserialized into ResultInfo.
                    TigerData.ClientModels.ResultInfo result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                    // A reply with State false or a null Value becomes an exception. The catch
                    // below treats it like a network error, reports it to DoMainTest and retries
                    // it.
                    if (result.State && result.Value != null)
                    {
                        // The as cast yields null if Value holds a different type, so a caller can
                        // receive null even when State was true.
                        return result.Value as TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo;
                    }
                    else
                    {
                        throw new Exception(result.Message);
                    }
                }
                // A POST that returns false gives null without any retry.
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    // After four failed attempts, throws a new exception whose message has the
                    // fixed server-error prefix removed.
                    throw new Exception(oe.Message.Replace(@"远程服务器返回错误: (Basic)", ""));
                }
                else
                {
                    return GetTigerSoftUpgradeInfo(oldSoftInfo, httpstls, requestNumber + 1);
                }
            }
        }

        /// <summary>
        /// 获取新的版本信息
        /// </summary>
        /// <param name="flow_id"></param>
        /// <param name="md5"></param>
        /// <param name="httpstls"></param>
        /// <param name="requestNumber"></param>
        /// <returns></returns>
        private TigerData.Client.Model.ClientDataModels.TigerSoftWareUpgradeContentInfo GetTigerSoftUpgradeContentInfo(int flow_id, string md5, bool httpstls, int requestNumber = 1)
        {
            // Fetches one chunk of the upgrade file. flow_id is the chunk index and md5 is the
            // whole file's hash from TigerSoftWareInfo. Decoding and retry follow
            // GetTigerSoftUpgradeInfo, so each chunk gets up to four attempts before the download
            // loop sees an exception.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetTigerSoftUpgradeContentInfo,
                    @"{""flow_id"":" + flow_id + @",""md5"":""" + md5,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {
                    TigerData.ClientModels.ResultInfo result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                    if (result.State && result.Value != null)
                    {
                        return result.Value as TigerData.Client.Model.ClientDataModels.TigerSoftWareUpgradeContentInfo;
                    }
                    else
                    {
                        throw new Exception(result.Message);
                    }
                }
                // Returns null when the POST fails. The download loop then reads Content on null,
                // and that exception is handled as a failed chunk.
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    throw new Exception(oe.Message.Replace(@"远程服务器返回错误: (Basic)", ""));
                }
                else
                {
                    return GetTigerSoftUpgradeContentInfo(flow_id, md5, httpstls, requestNumber + 1);
                }
            }
        }
        /// <summary>
        /// 更新文件信息
        /// </summary>
        /// <param name="newSoftInfo"></param>
        /// <param name="httpstls"></param>
        public void GetTigerSoftUpgradeContentInfo(TigerData.Client.Model.ClientDataModels.TigerSoftWareInfo newSoftInfo, string fileName, bool httpstls)
        {
            try
            {
                // Before any chunk is fetched, an event with progress 0 and no error resets
                // whatever state listeners show.
                if (_UpgradeInfo != null)
                {
                    _UpgradeInfo(null, new UpgradeArgs()
                    {
                        IsDownSoftContentErrorState = false,
                        IsDownSoftContentErrorMessag = "",
                        DownLoadSoftContentpProgressMessage = "",
                        DownLoadSoftContentpProgress = 0
                    });
                }
                // Every chunk is kept in memory until the size check after the loop.
                List<byte> downContent = new List<byte>();
                // Chunks are requested in order from 0 to DataNumber − 1, and each index is sent
                // as flow_id.
                for (int i = 0; i < newSoftInfo.DataNumber; i++)
                {
                    // Progress uses integer division and counts only chunks finished before chunk
                    // i; for example, DataNumber 8 and i 3 give 37. The loop never reports 100;
                    // that is sent only after the file is written. The message shows
                    // DataTotalCount / 1024 as the total and i * DataUnitCount as the amount done.
                    if (_UpgradeInfo != null)
                    {
                        _UpgradeInfo(null, new UpgradeArgs()
                        {
                            DownLoadSoftContentpProgressMessage = string.Format(@"正在下载文件{0}K，已下载{1}K,未下载{2}K", newSoftInfo.DataTotalCount / 1024, i * newSoftInfo.DataUnitCount, newSoftInfo.DataTotalCount / 1024 - i * newSoftInfo.DataUnitCount),
                            DownLoadSoftContentpProgress = i * 100 / newSoftInfo.DataNumber
                        });
                    }
                    // Each chunk has its own try block. An exception from any chunk, after that
                    // chunk's own four attempts, raises an error event and ends the whole
                    // download.
                    try
                    {
                        TigerData.Client.Model.ClientDataModels.TigerSoftWareUpgradeContentInfo
                            newSoftContentInfo = GetTigerSoftUpgradeContentInfo(i, newSoftInfo.FileMd5, httpstls, 1);

                        // The chunk's bytes are appended in request order, so their position in
                        // the file depends on the loop order.
                        downContent.AddRange(newSoftContentInfo.Content.ToList());
                    }
                    catch (Exception oe)
                    {
                        if (_UpgradeInfo != null)
                        {
                            _UpgradeInfo(null, new UpgradeArgs()
                            {
                                DownLoadSoftContentpProgressMessage = string.Format(@"正在下载文件{0}K，已下载{1}K,未下载{2}K", newSoftInfo.DataTotalCount / 1024, i * newSoftInfo.DataUnitCount, newSoftInfo.DataTotalCount / 1024 - i * newSoftInfo.DataUnitCount),
                                DownLoadSoftContentpProgress = i * 100 / newSoftInfo.DataNumber,
                                IsDownSoftContentErrorState = true,
                                IsDownSoftContentErrorMessag = string.Format(@"重新进行第{0}轮下载网络错误，请确保畅通下载后重新下载:" + oe.Message, i)
                            });
                        }
                        // Returning here discards the partial bytes without writing a file; a new
                        // call starts again from chunk 0.
                        return;
                    }
                }
                // The file is written only when the byte count equals DataTotalCount exactly and
                // is not zero. With DataNumber 0 the loop is skipped, the count stays at 0, and
                // listeners receive the incomplete-file event.
                if (downContent.Count == newSoftInfo.DataTotalCount && downContent.Count != 0)
                {
                    // BaseDirectory and fileName are joined by plain concatenation with no
                    // separator added, so fileName is treated as relative to the application
                    // folder.
                    string createFilePath = AppDomain.CurrentDomain.BaseDirectory + fileName;
                    string errorMessage = "";
                    // CreateFile reports success as a bool and fills errorMessage on failure; that
                    // text is passed to listeners below.
                    if (Tiger.Global.FileHelper.CreateFile(createFilePath, downContent.ToArray(), ref errorMessage))
                    {

                        if (_UpgradeInfo != null)
                        {
                            _UpgradeInfo(null, new UpgradeArgs()
                            {
                                DownLoadSoftContentpProgress = 100,
                                DownLoadSoftContentpProgressMessage = @"正在进行下载完毕",
                            });
                        }
                    }
                    else
                    {
                        if (_UpgradeInfo != null)
                        {
                            _UpgradeInfo(null, new UpgradeArgs()
                            {
                                IsDownSoftContentErrorState = true,
                                IsDownSoftContentErrorMessag = errorMessage,
                            });
                        }
                    }
                }
                else
                {
                    if (_UpgradeInfo != null)
                    {
                        _UpgradeInfo(null, new UpgradeArgs()
                        {
                            IsDownSoftContentErrorState = true,
                            IsDownSoftContentErrorMessag = @"获取升级文件不全，请重新获取",
                        });
                    }
                }
            }
            catch (Exception ee)
            {
                // Exceptions outside the per-chunk handling, such as one thrown by an _UpgradeInfo
                // handler, propagate to the caller.
                throw ee;
            }
        }
        /// <summary>
        /// 获取当前版本同步时间调用
        /// </summary>
        /// <returns></returns>
        private string GetVersionTime()
        {
            // Derives a date from this assembly's file version. In the third dotted part, the
            // first two characters, prefixed with 20, give the year, and the next three give the
            // day of that year. For example, version 1.2.13045.0 gives year 2013 and day 45, so 44
            // days are added to January 1. Any failure returns the fixed fallback string.
            string sVersion = "";
            int iYear;
            int iDay;
            DateTime dtDate;
            string sDateTime;

            try
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
                if (attributes.Length > 0)
                {
                    sVersion = ((System.Reflection.AssemblyFileVersionAttribute)attributes[0]).Version;
                    //要找到第二个"."
                    string temp = sVersion.Substring(0, sVersion.IndexOf('.', sVersion.IndexOf('.') + 1));
                    sVersion = sVersion.Substring(temp.Length + 1, 5);
                    // If the year digits are not numeric, the fixed fallback string is returned.
                    if (int.TryParse("20" + sVersion.Substring(0, 2), out iYear) == false)
                    {
                        sDateTime = "2013-01-01";
                    }
                    else
                    {
                        dtDate = new DateTime(iYear, 1, 1);
                        // The day count must parse and be at most 365; otherwise January 1 of that
                        // year is kept. Day 1 adds zero days.
                        if (int.TryParse(sVersion.Substring(2, sVersion.Length - 2), out iDay) && iDay <= 365)
                        {
                            dtDate = dtDate.AddDays(iDay - 1);
                        }
                        sDateTime = dtDate.ToString("yyyy-MM-dd");
                    }
                }
                else
                {
                    // The fallback is also used when the assembly carries no file-version
                    // attribute.
                    sDateTime = "2013-01-01";
                }
            }
            catch (System.Exception)
            {
                sDateTime = "2013-01-01";
            }
            return sDateTime;

        }
        /// <summary>
        /// 获取所有的公告信息
        /// </summary> 
        /// <returns></returns>
        public List<TigerData.Client.Model.ClientDataModels.TigerAnnounceInfo> GetTigerAnnounce(string versionDate, string rigthsStr, bool httpstls, int requestNumber = 1)
        {
            // Sends versionDate and the rights string, then decodes the reply with the same
            // byte-array step as the upgrade calls. After the fourth failure, the last exception
            // is rethrown rather than turned into a result.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetTigerAnnounce,
                    @"{""startDate"":""" + versionDate + @""",""rightsStr"":""" + rigthsStr,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {
                    TigerData.ClientModels.ResultInfo result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                    if (result.State && result.Value != null)
                    {
                        return result.Value as List<TigerData.Client.Model.ClientDataModels.TigerAnnounceInfo>;
                    }
                    else
                    {
                        throw new Exception(result.Message);
                    }
                }
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    throw oe;
                }
                else
                {
                    return GetTigerAnnounce(versionDate, rigthsStr, httpstls, requestNumber + 1);
                }
            }
        }

        /// <summary>
        /// 获取当前的动作
        /// </summary> 
        /// <returns></returns>
        public string GetTigerNormalAction(string serial_no, string type, bool httpstls, int requestNumber = 1)
        {
            // Has three outcomes: null when the POST returns false, an empty string when State is
            // true but Result is empty, and the Result text otherwise. State false is thrown and
            // then retried like a network failure.
            try
            {
                TigerData.ClientModels.ResultInfo result;
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetWideAction,
                    @"{""serial_no"":""" + serial_no + @""",""type"":""" + type,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {

                    // Passes false to ByteToObject, whereas the other byte-array replies in this
                    // class pass true.
                    result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), false);
                }
                else
                {
                    return null;
                }
                if (result.State)
                {
                    if (string.IsNullOrEmpty(result.Result) == false)
                    {
                        return result.Result.ToString();
                    }
                    else
                    {
                        return "";
                    }

                }
                else
                {
                    throw new Exception(result.Message);
                }
            }
            catch (Exception oe)
            {
                // Failures here count toward the same address switching as every other request.
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    throw oe;
                }
                else
                {
                    return GetTigerNormalAction(serial_no, type, httpstls, requestNumber + 1);
                }

            }
        }

        /// <summary>
        /// 获取所有的自动动作信息
        /// </summary>
        /// <param name="rigthsStr"></param>
        /// <param name="httpstls"></param>
        /// <param name="requestNumber"></param>
        /// <returns></returns>
        public List<TigerData.Client.Model.ClientDataModels.TigerAutoActionInfo> GetTigerAutoAction(string rigthsStr, bool httpstls, int requestNumber = 1)
        {
            // The body carries the date GetVersionTime derives from this assembly's file version,
            // named clientSoftwareVersionTime, together with the rights string. Decoding and retry
            // follow GetTigerAnnounce.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetTigerAutoAction,
                    @"{""clientSoftwareVersionTime"":""" + GetVersionTime() + @""",""rightsStr"":""" + rigthsStr,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {

                    TigerData.ClientModels.ResultInfo result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                    if (result.State && result.Value != null)
                    {
                        return result.Value as List<TigerData.Client.Model.ClientDataModels.TigerAutoActionInfo>;
                    }
                    else
                    {
                        throw new Exception(result.Message);
                    }
                }
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    throw oe;
                }
                else
                {
                    return GetTigerAutoAction(rigthsStr, httpstls, requestNumber + 1);
                }
            }
        }
        /// <summary>
        /// 停机功能服务器
        /// </summary>
        /// <param name="rigthsStr"></param>
        /// <param name="httpstls"></param>
        /// <param name="requestNumber"></param>
        /// <returns></returns>
        public List<TigerData.Client.Model.ClientDataModels.TigerStopFunctionInfo> GetTigerStopFunctions(string rigthsStr, bool httpstls, int requestNumber = 1)
        {
            // Uses the same body and handling as GetTigerAutoAction against a different path, and
            // returns a list of TigerStopFunctionInfo.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetTigerStopFunction,
                    @"{""clientSoftwareVersionTime"":""" + GetVersionTime() + @""",""rightsStr"":""" + rigthsStr,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {

                    TigerData.ClientModels.ResultInfo result = Tiger.Global.JsonTools.ByteToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                    if (result.State && result.Value != null)
                    {
                        return result.Value as List<TigerData.Client.Model.ClientDataModels.TigerStopFunctionInfo>;
                    }
                    else
                    {
                        throw new Exception(result.Message);
                    }
                }
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    throw oe;
                }
                else
                {
                    return GetTigerStopFunctions(rigthsStr, httpstls, requestNumber + 1);
                }
            }
        }

        /// <summary>
        /// 获取错误方案
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public List<string> GetSoftWareExceptionSolution(string exception)
        {
            try {
                // Returns a new empty list whatever exception text is passed in; no request is
                // made.
                return new List<string>();
            }
            catch (Exception oe)
            {
                throw oe;
            }
        }

        /// <summary>
        /// 财务注册查询回传
        /// </summary>
        /// <param name="head_no"></param>
        /// <param name="httpstls"></param>
        /// <param name="requestNumber"></param>
        /// <returns></returns>
        public TigerData.ClientModels.ResultInfo GetInvoiceRegister(string head_no, bool httpstls, int requestNumber = 1)
        {
            // Unlike the other list and model methods, this one never throws. A failed POST
            // returns null, and after the fourth exception it also returns null. The ResultInfo is
            // returned as received, so callers must check its State themselves.
            try
            {
                string txt = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(
                    FirstNetWork + Tiger.Global.TigerGlobalConfig.GetInvoiceRegister,
                    @"{""head_no"":""" + head_no,
                    Encoding.UTF8,
                    ref txt, httpstls
                    ))
                {
                    // Decodes with the JavaJsonToObject overload that takes the byte array and
                    // true, rather than with ByteToObject.
                    return Tiger.Global.JsonTools.JavaJsonToObject<TigerData.ClientModels.ResultInfo>(Tiger.Global.JsonTools.JavaJsonToObject<List<byte>>(txt).ToArray(), true);
                }
                return null;
            }
            catch (Exception oe)
            {
                DoMainTest(oe.Message);
                if (requestNumber >= 4)
                {
                    return null;
                }
                else
                {
                    return GetInvoiceRegister(head_no, httpstls, requestNumber + 1);
                }
            }
        }

    }
}
