/*
 * A client for a remote lock service reached over WCF with a BasicHttpBinding, at an address read
 * from configuration. Each public call builds its own channel factory and channel, and disposes
 * both when the call ends. All of them share one lazily built binding. Login saves the token the
 * service returns and the serial number it was given. TigerSoftdog and CheckLoginState send that
 * token, and CheckLoginState logs in again when the service rejects it. Failures come back as a
 * W82RetMsg or are appended to a daily log file from background threads.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Tiger.Global;
using Tiger.MiddleWare.Business.YunDogService;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Business
{
    public class TigerYunDogHelper
    {
        /// <summary>
        /// Read once in the constructor from ConfigManager.Instance.YunDogAddress and used as the
        /// endpoint for every service call.
        /// </summary>
        private string MainUrl;
        public TigerYunDogInfo _Guid;
        /// <summary>
        /// Holds the token from the last successful Login. While it is empty, TigerSoftdog returns
        /// null without contacting the service.
        /// </summary>
        private string LoginGuid;
        /// <summary>
        /// Set at the start of every Login call, so even a failed attempt records the serial.
        /// CheckLoginState reuses it when it logs in again.
        /// </summary>
        private string LastSerialNo;

        /// <summary>
        /// Built on first use by GetBinding and shared by every channel factory this instance
        /// creates.
        /// </summary>
        private BasicHttpBinding _ClientBindIng;

        /// <summary>
        /// Serializes log-file writes made by the threads that WriterErrorLog starts.
        /// </summary>
        private object locker;
        /// <summary>
        /// 初始化
        /// </summary>
        public TigerYunDogHelper()
        {
            MainUrl = Global.ConfigManager.Instance.YunDogAddress;
            _Guid = new TigerYunDogInfo();
            LoginGuid = "";
            locker = new object();
            LastSerialNo = "";
        }

        /// <summary>
        /// 请求登录
        /// </summary>
        /// <param name="serialNo">主序列号</param>
        /// <param name="macAddress">mac地址</param>
        public W82RetMsg Login(string serialNo, string macAddress)
        {
            W82RetMsg result;
            try
            {
                // Assigned before the service call, so it changes even when the login throws or is
                // refused.
                LastSerialNo = serialNo;
                using (ChannelFactory<ITigerLockServiceChannel> channel = new ChannelFactory<ITigerLockServiceChannel>(GetBinding(),
                    new EndpointAddress(MainUrl)))
                using (ITigerLockServiceChannel proxy = channel.CreateChannel())
                {
                    W82RetMsg t = new W82RetMsg();
                    TigerLockResultInfoOfstring login = proxy.Login(serialNo, macAddress, null);
                    if (login.State)
                    {
                        t.State = true;
                        t.Msg = login.Message;
                        // The token is replaced only on success. A refused login keeps the
                        // previous token.
                        LoginGuid = login.Result;
                    }
                    else
                    {
                        t.State = false;
                        t.Msg = login.Message;
                    }
                    result = t;
                }

            }
            catch (Exception ex)
            {
                // State is not assigned here, so it keeps whatever W82RetMsg gives by default. Msg
                // carries only the exception message.
                W82RetMsg w82RetMsg = new W82RetMsg
                {
                    Msg = ex.Message
                };
                result = w82RetMsg;
            }
            return result;
        }

        /// <summary>
        /// 请求加密狗
        /// </summary>
        /// <param name="serialNo">主序列号</param>
        /// <param name="macAddress">mac地址</param>
        public W82RetMsg RequestYunDog(string serialNo, string macAddress)
        {
            W82RetMsg result;
            try
            {
                using (ChannelFactory<ITigerLockServiceChannel> channel = new ChannelFactory<ITigerLockServiceChannel>(GetBinding(),
                    new EndpointAddress(MainUrl)))
                using (ITigerLockServiceChannel proxy = channel.CreateChannel())
                {
                    W82RetMsg t = new W82RetMsg();
                    // Only the success flag and message are mapped. Neither the token nor the
                    // stored serial changes here.
                    TigerLockResultInfo login = proxy.RequestYunDog(serialNo, macAddress, null);
                    if (login.State)
                    {
                        t.State = true;
                        t.Msg = login.Message;
                    }
                    else
                    {
                        t.State = false;
                        t.Msg = login.Message;
                    }
                    result = t;

                }

            }
            catch (Exception ex)
            {
                W82RetMsg w82RetMsg = new W82RetMsg
                {
                    Msg = ex.Message
                };
                result = w82RetMsg;
            }
            return result;
        }



        /// <summary>
        /// 获取加密狗状态
        /// </summary>
        /// <param name="serialNo">主序列号</param>
        /// <param name="macAddress">mac地址</param>
        public W82RetMsg RequestYunDogState(string serialNo, string macAddress)
        {
            W82RetMsg result;
            try
            {
                using (ChannelFactory<ITigerLockServiceChannel> channel = new ChannelFactory<ITigerLockServiceChannel>(GetBinding(),
                    new EndpointAddress(MainUrl)))
                using (ITigerLockServiceChannel proxy = channel.CreateChannel())
                {
                    W82RetMsg t = new W82RetMsg();
                    TigerLockResultInfoOfint login = proxy.RequestYunDogState(serialNo, macAddress, null);
                    if (login.State)
                    {
                        // A successful call is not enough: State becomes true only when the
                        // service's Result equals 1. For example, Result 0 gives State false while
                        // Msg still carries the service's message.
                        if (login.Result == 1)
                            t.State = true;
                        else t.State = false;
                        t.Msg = login.Message;
                    }
                    else
                    {
                        t.State = false;
                        t.Msg = login.Message;
                    }
                    result = t;
                }
            }
            catch (Exception ex)
            {
                W82RetMsg w82RetMsg = new W82RetMsg
                {
                    Msg = ex.Message
                };
                result = w82RetMsg;
            }
            return result;
        }

        /// <summary>
        /// 获取绑定配置
        /// </summary>
        private BasicHttpBinding GetBinding()
        {
            try
            {
                // The first call builds and configures the binding and later calls return the same
                // instance. Its settings are therefore fixed before any channel factory uses it.
                if (this._ClientBindIng == null)
                {
                    this._ClientBindIng = new BasicHttpBinding();
                    // Open, receive and send each wait up to 20 minutes, and messages are streamed
                    // rather than buffered.
                    this._ClientBindIng.OpenTimeout = TimeSpan.FromMinutes(20);
                    this._ClientBindIng.ReceiveTimeout = TimeSpan.FromMinutes(20);
                    this._ClientBindIng.SendTimeout = TimeSpan.FromMinutes(20);
                    this._ClientBindIng.TransferMode = TransferMode.Streamed;
                    // Message and buffer limits are raised to the maximum of their types,
                    // long.MaxValue and int.MaxValue. Large replies are then not rejected by the
                    // default quotas.
                    this._ClientBindIng.MaxReceivedMessageSize = 9223372036854775807L;
                    this._ClientBindIng.MaxBufferPoolSize = 9223372036854775807L;
                    this._ClientBindIng.MaxBufferSize = 2147483647;
                    this._ClientBindIng.ReaderQuotas.MaxArrayLength = 2147483647;
                    this._ClientBindIng.ReaderQuotas.MaxBytesPerRead = 2147483647;
                    this._ClientBindIng.ReaderQuotas.MaxStringContentLength = 2147483647;
                    this._ClientBindIng.ReaderQuotas.MaxDepth = 2147483647;
                    this._ClientBindIng.ReaderQuotas.MaxNameTableCharCount = 2147483647;
                }
                return this._ClientBindIng;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Checks the saved session by calling TigerSoftdog with the stored token and a fixed
        /// request. If the service refuses, it logs in again. msg is written only on that refusal
        /// path.
        /// </summary>
        public W82RetMsg CheckLoginState(ref string msg)
        {
            W82RetMsg result;
            try
            {
                using (ChannelFactory<ITigerLockServiceChannel> channel = new ChannelFactory<ITigerLockServiceChannel>(GetBinding(),
                    new EndpointAddress(MainUrl)))
                using (ITigerLockServiceChannel proxy = channel.CreateChannel())
                {
                    TigerLockResultInfoOfbase64Binary login = proxy.TigerSoftdog(LoginGuid, 7, new byte[]
                    {
                        99
                    }, null);
                    // On refusal the result is whatever Login returns, so a successful re-login
                    // still yields State true. msg receives the failed check's message, not the
                    // login's.
                    if (!login.State)
                    {
                        // This Login opens its own channel while the check's channel is still
                        // inside its using block. The second argument is the value of
                        // OtherHelper.GetGuid with commas and spaces removed.
                        result = Login(LastSerialNo, OtherHelper.GetGuid().Replace(",", "").Replace(" ", ""));
                        msg = login.Message;
                        return result;
                    }
                }
                // Reached only when the check call succeeded.
                result = new W82RetMsg
                {
                    State = true,
                    Msg = "成功"
                };
            }
            catch (Exception ex)
            {
                // Unlike the other methods, Msg holds the full ex.ToString output, including the
                // stack trace.
                result = new W82RetMsg
                {
                    State = false,
                    Msg = "失败:" + ex.ToString()
                };
            }
            return result;

        }
        /// <summary>
        /// 调用狗
        /// </summary>
        /// <param name="codeLength">获取码的长度</param>
        /// <param name="codes">密码数组</param>
        public byte[] TigerSoftdog(int codeLength, byte[] codes)
        {
            byte[] result;
            try
            {
                // Without a token no channel is opened and null is returned.
                if (string.IsNullOrEmpty(this.LoginGuid))
                {
                    result = null;
                }
                else
                {
                    using (ChannelFactory<ITigerLockServiceChannel> channel = new ChannelFactory<ITigerLockServiceChannel>(GetBinding(),
                        new EndpointAddress(MainUrl)))
                    using (ITigerLockServiceChannel proxy = channel.CreateChannel())
                    {
                        TigerLockResultInfoOfbase64Binary Result = proxy.TigerSoftdog(LoginGuid, codeLength, codes, null);
                        // A refused call is logged, but Result.Result is still returned. The
                        // caller therefore receives whatever payload came back with the refusal.
                        if (!Result.State)
                        {
                            WriterErrorLog("TigerSoftdog执行错误:" + Result.Message);
                        }
                        result = Result.Result;
                        return result;
                    }
                }

            }
            catch (Exception ex)
            {
                // After logging, control falls through to the null result below.
                WriterErrorLog("TigerSoftdog异常" + ex.Message);
            }
            result = null;
            return result;
        }

        /// <summary>
        /// 加密狗问题记录
        /// </summary>
        public void WriterErrorLog(string msg)
        {
            try
            {
                // Each message is written on a new thread, so the caller does not wait for file
                // I/O. The surrounding try covers only creating and starting the thread.
                new Thread(() =>
                {
                    // Concurrent logging threads append to the file one at a time.
                    lock (this.locker)
                    {
                        // Logs go in a checkyundog folder under the application base directory,
                        // which is created if missing.
                        string text = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "checkyundog".ToString() + "\\";
                        bool flag = !Directory.Exists(text);
                        if (flag)
                        {
                            Directory.CreateDirectory(text);
                        }
                        // One file per day, named with today's date in yyyy-MM-dd form plus .log.
                        string text2 = text + DateTime.Today.ToString("yyyy-MM-dd") + ".log";
                        bool flag2 = !File.Exists(text2);
                        if (flag2)
                        {
                            // The handle from File.Create is closed at once so that AppendText can
                            // open the file next.
                            File.Create(text2).Close();
                        }
                        using (StreamWriter streamWriter = File.AppendText(text2))
                        {
                            // Each entry is one line prefixed with the time as HH:mm:ss and a
                            // space.
                            streamWriter.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + msg);
                            streamWriter.Flush();
                        }
                    }
                }).Start();
            }
            catch (Exception)
            {
            }
        }

    }
}
