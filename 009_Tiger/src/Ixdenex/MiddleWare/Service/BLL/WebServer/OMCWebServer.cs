/*
 * Serves files from a configured web root over HTTP, and puts a fixed set of .html pages behind
 * page-name, key and license checks. Initialize stores the port, root and default page in static
 * fields and returns the single shared instance; Start binds the listener and arms the first
 * asynchronous accept. Each accepted request reaches OnWebResponse, which re-arms the accept and
 * maps the raw URL to a file path. It then turns away paths outside the root through
 * IsUnderWebRoot, applies the page rules built in the static constructor, and writes the bytes
 * with a MIME type chosen from the extension. The public OmcChange flag and the session manager's
 * counts are read again on every page request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;     // Path, File
using Tiger.MiddleWare.Models;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL.WebServer
{
    public class OMCWebServer
    {
        /// <summary>
        /// Read on every .html request: while it is false, only pages listed in
        /// _not_validate_htmlnames are served, and the other allowed pages get the license refusal.
        /// </summary>
        public static bool OmcChange = false;
        private static HttpListener _httpListener = new HttpListener();
        /// <summary>
        /// Set by Initialize and read by Start and OnWebResponse, so Initialize must run first or
        /// the listener binds port 0 with an empty root.
        /// </summary>
        private static string _webroot = string.Empty;
        private static string _defaultpage = string.Empty;
        private static int _port = 0;
        /// <summary>
        /// The one instance Initialize returns; all state is static, so the instance only serves as
        /// the target for Start.
        /// </summary>
        private static OMCWebServer _instance = new OMCWebServer();
        /// <summary>
        /// Page names, lower case and without extension, that may be served at all; any other .html
        /// file gets the permission refusal.
        /// </summary>
        private static List<string> _htmlnames = null;
        /// <summary>
        /// Pages exempt from the OmcChange check.
        /// </summary>
        private static List<string> _not_validate_htmlnames = null;
        /// <summary>
        /// Maps a page name to a self-service type; these pages also need a key query parameter
        /// and, unless the key starts with "omc", a free license slot.
        /// </summary>
        private static List<OMCHtmlGroup> _omc_html_group = null;

        #region mime type
        /// <summary>
        /// Keys are lower-case extensions without the dot and are matched case-sensitively, so
        /// "logo.PNG" falls through to "default" and is sent as text/plain.
        /// </summary>
        private static Dictionary<string, string> MIME_Type = new Dictionary<string, string>()
        {
            {"htm", "text/html"},
            {"html", "text/html"},
            {"stm", "text/html"},
            {"uls", "text/iuls"},
            {"bmp", "image/bmp"},
            {"gif", "image/gif"},
            {"jpeg", "image/jpeg"},
            {"jpg", "image/jpeg"},
            {"png", "image/png"},
            {"mp3", "audio/mp3"},
            {"m3u", "audio/x-mpegurl"},
            {"mp4", "video/mpeg4"},
            {"wma", "audio/x-Ms-wma"},
            {"wmv", "video/x-Ms-wmv"},
            {"avi", "video/avi"},
            {"movie", "video/x-sgi-movie"},
            {"default", "text/plain"},
        };
        #endregion

        /// <summary>
        /// 初始化OMCWebServer对象
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="webroot">网站根目录</param>
        /// <returns></returns>
        public static OMCWebServer Initialize(int port, string webroot, string defaultpage = "index.html")
        {
            // A null or empty root throws, and the string passed is the parameter name; the port
            // is stored without a range check, and each call overwrites the earlier values.
            if (string.IsNullOrEmpty(webroot))
            {
                throw new ArgumentNullException($"webroot");
            }
            else
            {
                _webroot = webroot;
            }

            _port = port;
            _defaultpage = defaultpage;
            return _instance;
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            try
            {
                // The "+" wildcard matches any host name on the port; failures here or in Start
                // are logged and reported as false rather than thrown.
                _httpListener.Prefixes.Add($"http://+:{_port}/");
                _httpListener.Start();
                LogUtility.WriteSysLog("中心服务已经成功启动");
                // One accept is pending at a time, and OnWebResponse arms the next one itself.
                _httpListener.BeginGetContext(OnWebResponse, _httpListener);
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorLog($"启动中心服务失败：{ex.ToString()}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 异步获取客户端连接的回调
        /// </summary>
        /// <param name="ar"></param>
        private static void OnWebResponse(object ar)
        {
            HttpListenerContext ctx = null;
            try
            {
                // The listener arrives as the async state given to BeginGetContext.
                var v_httpListener = ((IAsyncResult)ar).AsyncState as HttpListener;
                ctx = v_httpListener.EndGetContext((IAsyncResult)ar);
                System.Threading.Thread.Sleep(1);
                // The next accept is armed before this request is handled, so other clients can
                // connect while this reply is still being built and written.
                v_httpListener.BeginGetContext(OnWebResponse, v_httpListener);

                var request = ctx.Request;
                var response = ctx.Response;

                var userA = request.UserAgent;
                string url = request.RawUrl;
                string filename = string.Empty;
                //处理url
                if (url == "" || url == "/")
                {
                    // A bare root request maps to the default page, e.g. "/" becomes
                    // <webroot>\index.html with the default argument.
                    filename = Path.Combine(_webroot, _defaultpage);
                }
                //判断是否为客户端的都可支付页面
                else if (url.IndexOf('.') == -1)
                {
                    // A URL with no dot is treated as a folder: "/pay?id=3" loses its query and
                    // leading slash and becomes <webroot>\pay\index.html.
                    filename = Path.Combine(_webroot, Path.Combine(url.Split('?')[0].Substring(1), _defaultpage));
                }
                //默认处理
                else
                {
                    int separeta = url.IndexOf('?');
                    if (separeta > -1)
                    {
                        //part of url path
                        filename = string.Concat(_webroot, "\\", url.Substring(1, separeta - 1));
                    }
                    else
                    {
                        //part of url path
                        filename = string.Concat(_webroot, "\\", url.Substring(1));
                    }
                }
                // Decides both whether the page rules apply and which MIME type is sent;
                // "index.html" yields "html".
                string extension = Path.GetExtension(filename).TrimStart('.');
                byte[] resultBytes = null;
                //验证文件存在
                if (!IsUnderWebRoot(filename) || !File.Exists(filename))
                {
                    // Missing files and paths that resolve outside the root get the same 404 text,
                    // sent with the MIME type of the requested extension.
                    resultBytes = Encoding.UTF8.GetBytes("请求的内容不存在，请检查"); ;
                    response.StatusCode = 404;
                }
                else
                {
                    try
                    {
                        //处理网站跳转逻辑 begin
                        bool fileValid = true;
                        // Only the exact lower-case "html" extension goes through the page rules;
                        // ".htm", ".HTML" and all other files are read directly.
                        if (extension == "html")
                        {
                            // Lower-cased so that "OMC_626.html" matches the lower-case names in
                            // the lists.
                            string htmlname = Path.GetFileNameWithoutExtension(filename).ToLower();

                            if (_omc_html_group.Any(t => t.HtmlName == htmlname))
                            {
                                //设置自助机位置
                                OMCHtmlGroup temp = _omc_html_group.Where(t => t.HtmlName == htmlname).FirstOrDefault();
                                // The session is taken from this context and tagged with the
                                // page's type before the key is checked, so it exists even when
                                // the request is turned away.
                                var session = OMCSessionManager.GetOrCreateSession(ctx);
                                session.SelfPosType = temp.SelfPosType;

                                // A missing or empty key is refused, while a key beginning with
                                // "omc" skips the license count.
                                string key = request.QueryString["key"];
                                if (string.IsNullOrEmpty(key))
                                {
                                    fileValid = false;
                                    resultBytes = Encoding.UTF8.GetBytes("请求参数无效");
                                    response.StatusCode = 203;
                                }
                                else if (!key.StartsWith("omc"))
                                {
                                    //判断license是否使用完毕
                                    int sessionCount = OMCSessionManager.GetSessionCount(temp.SelfPosType, session.Identity);
                                    int licenseCount = 0;
                                    // With no registration for this type, licenseCount stays 0,
                                    // which makes the next comparison true for any non-negative
                                    // session count.
                                    if (MiddleWareController.OMCRegisterInfos.Any(t => t.SelfPosType == temp.SelfPosType))
                                    {
                                        licenseCount = MiddleWareController.OMCRegisterInfos.Where(t => t.SelfPosType == temp.SelfPosType).FirstOrDefault().LicenseCount;
                                    }
                                    // Example: with licenseCount 2 and a count of 2 from
                                    // GetSessionCount, the session is removed and
                                    // license_full.html from the root is sent instead of the
                                    // requested page.
                                    if (sessionCount >= licenseCount)
                                    {
                                        OMCSessionManager.Instance.RemoveSession(session.Identity);
                                        fileValid = false;
                                        resultBytes = File.ReadAllBytes(Path.Combine(_webroot, "license_full.html"));
                                        response.StatusCode = 203;
                                    }
                                    session.Verify = true;
                                }
                            }

                            // These checks run after the group checks and overwrite their message
                            // and status when they fail, e.g. a group page with no key while
                            // OmcChange is false returns the license text; every unlisted page, a
                            // default index.html included, is refused here.
                            if (!_htmlnames.Contains(htmlname))
                            {
                                fileValid = false;
                                resultBytes = Encoding.UTF8.GetBytes("没有权限访问此页面");
                                response.StatusCode = 203;
                            }
                            else if (!_not_validate_htmlnames.Contains(htmlname) && !OmcChange)
                            {
                                fileValid = false;
                                resultBytes = Encoding.UTF8.GetBytes("license数量不够，请注册");
                                response.StatusCode = 203;
                            }
                        }

                        // Only a request that passed every check reads the requested file;
                        // refusals answer with status 203 and a short UTF-8 message.
                        if (fileValid)
                        {
                            resultBytes = File.ReadAllBytes(filename);
                            response.StatusCode = 200;
                        }
                        //处理网站跳转逻辑 end
                    }
                    catch (Exception)
                    {
                        //异常内部服务器错误
                        response.StatusCode = 500;
                    }
                }
                //获取文件资源类型
                if (MIME_Type.ContainsKey(extension))
                {
                    response.ContentType = MIME_Type[extension];
                }
                else
                {
                    response.ContentType = MIME_Type["default"];
                }

                // Caching is turned off so that every page view comes back through the checks
                // above.
                response.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate");
                response.ContentEncoding = Encoding.UTF8;
                Stream output = response.OutputStream;
                try
                {
                    output.Write(resultBytes, 0, resultBytes.Length);
                }
                catch (Exception ex)
                {
                    response.StatusCode = 500;
                    LogUtility.WriteErrorLog($"客户端访问异常{ex.ToString()}");
                }
                finally
                {
                    // Closing the response sends the reply and ends this request.
                    response.Close();
                    output.Dispose();
                }
            }
            catch (Exception ex)
            {
                // A failure before the reply is written is logged, and the connection is closed
                // so the client does not wait; Abort does nothing on a reply already closed.
                LogUtility.WriteErrorLog($"客户端访问异常{ex.ToString()}");
                if (ctx != null)
                {
                    ctx.Response.Abort();
                }
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form so ".." segments collapse before the comparison:
        /// "/../secret.txt" resolves to the parent of the root and returns false.
        /// </summary>
        private static bool IsUnderWebRoot(string path)
        {
            try
            {
                // A trailing separator is forced onto the root so that a sibling folder such as
                // C:\web2 does not pass as lying under C:\web.
                string root = Path.GetFullPath(_webroot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that GetFullPath cannot resolve counts as outside the root, which leads
                // to the 404 answer.
                return false;
            }
        }

        /// <summary>
        /// Builds the page lists once, before any request is handled; the request handler only
        /// reads them.
        /// </summary>
        static OMCWebServer()
        {
            _htmlnames = new List<string>
            {
                "omc_1244",
                "omc_1240",
                "omc_execute",
                "omc_1242",
                "omc_1243",
                "omc_1245",
                "omc_1246",
                "omc_1247",
                "omc_1248",
                "omc_1238",
                "omc_1228",
                "omc_1229",
                "omc_1230",
                "omc_1232",
                "omc_1234",
                "omc_1236",
                "omc_626",
                "omc_627",
                "omc_628",
                "omc_513",
                "omc_515",
                "omc_516",
                "omc_517",
                "omc_execute_mini",
            };
            _not_validate_htmlnames = new List<string>
            {
                "omc_execute"
            };

            // Some allowed pages, such as omc_1244 and omc_execute, have no entry here, so they
            // need neither a key nor a license slot, only the OmcChange check.
            _omc_html_group = new List<OMCHtmlGroup>
            {
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1243",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1245",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1246",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1247",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1248",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1238",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1228",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1229",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1230",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1232",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1234",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_Card,
                    HtmlName = "omc_1236",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_WX,
                    HtmlName = "omc_626",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_WX,
                    HtmlName = "omc_627",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_WX,
                    HtmlName = "omc_628",
                },
                new OMCHtmlGroup()
                {
                    SelfPosType = SelfPosType.SelPos_ZFB,
                    HtmlName = "omc_513",
                }
            };
        }
    }
}
