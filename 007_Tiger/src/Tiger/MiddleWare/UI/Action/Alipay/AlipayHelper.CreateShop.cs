/*
 * Links Alipay offline shops to local branches, using tokens from a middleware service. GeToken
 * sends the encrypted agent ID through the middleware and stores the returned access and refresh
 * tokens on the shared _AlipayInfo. UpLoadImage and CreateAlipayShop then call the Alipay API with
 * that access token; only UpLoadImage checks that a token exists, so GeToken has to run first.
 * LoadAlipayShopToServer pages through the agent's shop IDs and writes each approved shop's ID
 * onto its branch through InsertShopID. Failures come back as a false result with text in message,
 * or are written to the log; exceptions are caught and do not propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Data;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using Aop.Api;
using Aop.Api.Response;
using Aop.Api.Domain;
using Aop.Api.Request;
using System.ServiceModel;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    partial class AlipayHelper
    {
        /// <summary>
        /// 获取支付宝授权
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GeToken(ref string message)
        {
            string parentId = "";
            string result;
            string entryId;
            string[] parts;
            bool hasQualification;
            string accessToken, refreshToken;

            try
            {
                // The agent ID is encrypted, URL-encoded and sent as "ParentId=..." for this
                // branch. The reply is decrypted with the same key.
                parentId = "ParentId=" + HttpUtility.UrlEncode(EncryptHelper.Encrypt(_AlipayInfo.AgentID, "YOUR_ENCRYPT_KEY"));
                result = MiddleWareCom.transToMiddleWare(parentId, _Global._MiddleWareArgs.BranchNo);

                if (string.IsNullOrWhiteSpace(result))
                {
                    message = "【获取支付宝授权】未返回授权信息";
                    return false;
                }

                entryId = EncryptHelper.Decrypt(result, "YOUR_ENCRYPT_KEY");

                // Decrypted text without "result" is taken as error text from the other side and
                // returned unchanged in message.
                if (!entryId.Contains("result"))
                {
                    message = "【获取支付宝授权】" + entryId;
                    return false;
                }

                if (string.IsNullOrWhiteSpace(entryId))
                {
                    message = "【获取支付宝授权】授权信息为空";
                    return false;
                }

                // The reply must be five semicolon-separated "key:value" parts. Only the text
                // after each key's first colon is read. For example, "a:T;b:R1;c:A1;d:ok;e:x"
                // gives qualified = true, refresh token "R1", access token "A1" and message "ok".
                // The fifth part is not read.
                parts = entryId.Split(';');

                if (parts.Count() != 5)
                {
                    message = "【获取支付宝授权】" + entryId;
                    return false;
                }

                hasQualification = (parts[0].Split(':')[1] == "T");
                refreshToken = (parts[1].Split(':')[1]);
                accessToken = (parts[2].Split(':')[1]);
                // message is overwritten with the fourth value on success too, so callers see that
                // text either way.
                message = (parts[3].Split(':')[1]);

                // An unqualified agent returns false with the reply's message, and no tokens are
                // stored.
                if (!hasQualification)
                {
                    return false;
                }

                // These tokens are read later by UpLoadImage and CreateAlipayShop.
                _AlipayInfo.access_token = accessToken;
                _AlipayInfo.refresh_token = refreshToken;

                return true;
            }
            catch (Exception ex)
            {
                // A part with no colon makes Split(':')[1] throw, and that error also ends up
                // here.
                message = "【获取支付宝授权】" + ex.ToString();
                return false;
            }
        }


        /// <summary>
        /// 插入支付宝流程id
        /// </summary>
        /// <returns></returns>
        internal bool InsertShopID(string shopID, string branchNo, ref string message)
        {
            IDbTransaction tran = null;

            try
            {
                // Single quotes are doubled so the values stay inside the SQL literals, and null
                // becomes an empty string.
                string safeShopID = (shopID ?? "").Replace("'", "''");
                string safeBranchNo = (branchNo ?? "").Replace("'", "''");

                StringBuilder strSql = new StringBuilder();
                // One batch of three statements. It inserts a sequence row for the branch with
                // fixed type, start and length values. It then clears this shop code from any
                // branch holding it, and then sets it on the given branch. The clear must come
                // before the set, or it would wipe the new value.
                strSql.AppendFormat(@"INSERT INTO [t_branch_seq]([BranchNo]
           ,[BranchSeqType]
           ,[CurSeqNo]
           ,[NotifyMobile]
           ,[SeqPrefix]
           ,[seqnolength])  VALUES('{0}', '3','113000000000000','','','13');", safeBranchNo);
                strSql.AppendFormat(@"UPDATE [T_d_branch] SET [AlipayShopCode]='' WHERE [AlipayShopCode]='{0}'", safeShopID);
                strSql.Append(@";");
                strSql.AppendFormat(@"UPDATE [T_d_branch] SET [AlipayShopCode]='{0}' WHERE BranchNo = '{1}'", safeShopID, safeBranchNo);

                // All three statements share one transaction. If ExecSql throws, Commit is never
                // reached, and both the transaction and its connection are still disposed by the
                // using blocks.
                tran = GlobalHelper._Global._SimpleHelper.BeginTransaction();
                using (tran.Connection)
                using (tran)
                {
                    GlobalHelper._Global._SimpleHelper.ExecSql(tran, strSql.ToString(), null);
                    tran.Commit();
                }

                return true;
            }
            catch (Exception ex)
            {
                // On success, message is left as the caller passed it.
                message = "【更新支付宝shopid】" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 上传支付宝图片
        /// </summary>
        /// <param name="filePath">图片存放路径</param>
        /// <param name="message">异常信息</param>
        /// <returns></returns>
        public bool UpLoadImage(string filePath, out AlipayBranchImageInfo img, ref string message)
        {
            AlipayOfflineMaterialImageUploadRequest request;
            FileInfo fileinfo;
            AlipayOfflineMaterialImageUploadResponse response;
            string code;
            img = null;

            try
            {
                // The token is read from Instance(), so GeToken must already have filled it there.
                if (string.IsNullOrWhiteSpace(AlipayHelper.Instance()._AlipayInfo.access_token))
                {
                    message = "【上传支付宝图片】未取得支付宝授权";
                    return false;
                }

                request = new AlipayOfflineMaterialImageUploadRequest();
                fileinfo = new FileInfo(filePath);
                // For "logo.png", ImageName becomes "logo" and ImageType becomes "png". A file
                // with no extension makes Substring(1, -1) throw, which is reported through the
                // catch block.
                request.ImageName = fileinfo.Name.Replace(fileinfo.Extension, "");
                request.ImageType = fileinfo.Extension.Substring(1, fileinfo.Extension.Length - 1);
                request.ImageContent = new FileItem(filePath);
                response = AlipayClient.Execute(request, null, _AlipayInfo.access_token);

                code = response.Code;
                // Any code other than "10000" is a failure, and message carries Code, SubCode and
                // SubMsg.
                if (code != "10000")
                {
                    message = "【上传支付宝图片】Code:" + response.Code + ",SubCode:" + response.SubCode + ",SubMsg:" + response.SubMsg;
                    return false;
                }

                // Each uploaded image is recorded with its Alipay image ID, file name and path,
                // and added to Images, so the list grows with every successful upload.
                img = new AlipayBranchImageInfo();
                img.ImageID = response.ImageId;
                img.ImgContent = fileinfo.Name;
                img.FilePath = filePath;
                this.Images.Add(img);

                return true;
            }
            catch (Exception ex)
            {
                message = "【上传支付宝图片】" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 到支付宝创建门店
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal bool CreateAlipayShop(AlipayShopInfo shop, ref string shopID, ref string applyID, ref string message)
        {
            AlipayOfflineMarketShopCreateRequest request;
            AlipayOfflineMarketShopCreateResponse response;
            string code;
            try
            {
                request = new AlipayOfflineMarketShopCreateRequest();

                // Flags are sent as "T" or "F" strings. Every other field goes through JsonText, so
                // a quote or backslash in it stays inside its JSON string.
                request.BizContent = "{" + "\"store_id\":\"" + JsonText(shop.BranchNo)
                            + "\",\"category_id\":\"" + JsonText(shop.CategoryID)
                            + "\",\"brand_name\":\"" + JsonText(shop.BrandName)
                            + "\",\"brand_logo\":\"" + JsonText(shop.BrandLogo)
                            + "\",\"main_shop_name\":\"" + JsonText(shop.MainShopName)
                            + "\",\"branch_shop_name\":\"" + JsonText(shop.BranchShopName)
                            + "\",\"province_code\":\"" + JsonText(shop.ProvinceCode)
                            + "\",\"city_code\":\"" + JsonText(shop.CityCode)
                            + "\",\"district_code\":\"" + JsonText(shop.DistrictCode)
                            + "\",\"address\":\"" + JsonText(shop.Address)
                            + "\",\"longitude\":\"" + JsonText(shop.Longitude)
                            + "\",\"latitude\":\"" + JsonText(shop.Latitude)
                            + "\",\"contact_number\":\"" + JsonText(shop.ContactNumber)
                            + "\",\"notify_mobile\":\"" + JsonText(shop.NotifyMobile)
                            + "\",\"main_image\":\"" + JsonText(shop.MainImage)
                            + "\",\"audit_images\":\"" + JsonText(shop.AuditImages)
                            + "\",\"business_time\":\"" + JsonText(shop.BusinessTime)
                            + "\",\"wifi\":\"" + (shop.Wifi ? "T" : "F")
                            + "\",\"parking\":\"" + (shop.Parking ? "T" : "F")
                            + "\",\"value_added\":\"" + JsonText(shop.ValueAdded)
                            + "\",\"avg_price\":\"" + JsonText(shop.AvgPrice)
                            + "\",\"isv_uid\":\"" + JsonText(shop.IsvUid)
                            + "\",\"licence\":\"" + JsonText(shop.Licence)
                            + "\",\"licence_code\":\"" + JsonText(shop.LicenceCode)
                            + "\",\"licence_name\":\"" + JsonText(shop.LicenceName)
                            + "\",\"business_certificate\":\"" + JsonText(shop.BusinessCertificate)
                            + "\",\"auth_letter\":\"" + JsonText(shop.AuthLetter)
                            + "\",\"is_operating_online\":\"" + (shop.IsOperatingOnline ? "T" : "F")
                            + "\",\"online_url\":\"" + JsonText(shop.OnlineUrl)
                            + "\",\"operate_notify_url\":\"" + JsonText(shop.OperateNotifyUrl)
                            + "\",\"implement_id\":\"" + JsonText(shop.ImplementID)
                            + "\",\"no_smoking\":\"" + (shop.NoSmoking ? "T" : "F")
                            + "\",\"box\":\"" + (shop.Box ? "T" : "F")
                            + "\",\"request_id\":\"" + JsonText(shop.RequestID)
                            + "\",\"other_authorization\":\"" + JsonText(shop.OtherAuthorization)
                            + "\",\"licence_expires\":\"" + JsonText(shop.LicenceExpires)
                            + "\",\"op_role\":\"" + JsonText(shop.OpRole)
                            + "\",\"biz_version\":\"" + JsonText(shop.BizVersion)
                            + "\"}";

                // Removes CR/LF pairs from the whole body, matching what JsonText already does
                // inside each value.
                request.BizContent = request.BizContent.Replace("\r\n", "");

                // No token check is made here; an empty access token goes to Alipay as is.
                response = AlipayClient.Execute(request, null, _AlipayInfo.access_token);

                code = response.Code;
                if (code != "10000")
                {
                    message = "【开通支付宝门店】Code:" + response.Code + ",SubCode:" + response.SubCode + ",SubMsg:" + response.SubMsg;
                    return false;
                }

                // shopID and applyID are set only after a success code. They keep these values
                // even if InsertAlipayFlowID then fails, so a false result does not mean the shop
                // was not created.
                shopID = response.ShopId;
                applyID = response.ApplyId;

                // 插入支付宝流程ID
                return InsertAlipayFlowID(shop.BranchNo, applyID, ref message);
            }
            catch (Exception ex)
            {
                message = "【开通支付宝门店】" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// A value as the text inside a JSON string: quotes, backslashes and control characters
        /// are escaped. CR/LF pairs are dropped first, as the body drops them.
        /// </summary>
        private static string JsonText(object value)
        {
            // Convert.ToString turns null into an empty string. JsonConvert.ToString returns a
            // quoted JSON string, so for input a"b it gives "a\"b", and the Substring removes the
            // outer quotes to leave a\"b.
            string text = Newtonsoft.Json.JsonConvert.ToString(Convert.ToString(value).Replace("\r\n", ""));
            return text.Substring(1, text.Length - 2);
        }

        /// <summary>
        /// 切换门店服务窗，无须维护商编号
        /// </summary>
        internal void LoadAlipayShopToServer()
        {
            AlipayShopInfo alipayInfo;
            try
            {
                List<string> shopList = new List<string>();
                // pageCount starts at "1" so page 1 is always requested. Each GetAlipayShopID call
                // then replaces pageCount and totalCount with the server's values.
                string pageCount = "1";
                string totalCount = "1";
                int startIndex = 0;
                string message = "";

                do
                {
                    // Pages are numbered from 1. If page 1 reports pageCount "3", pages 1, 2 and 3
                    // are fetched, and after page 3 the test 3 < 3 ends the loop.
                    startIndex++;
                    if (startIndex <= Convert.ToInt32(pageCount))
                    {
                        // A failed page request logs the message and stops the whole run, not just
                        // that page.
                        if (!AlipayHelper.Instance().GetAlipayShopID(startIndex, ref shopList, ref totalCount, ref pageCount, ref message))
                        {
                            _Global.WriteMessage("支付宝线上", "【API】" + _AlipayInfo.AgentID + "【返回切换门店服务窗提示信息】 " + message);
                            return;
                        }
                        if (shopList != null && shopList.Count != 0)
                        {
                            foreach (string id in shopList)
                            {
                                if (!GetAlipayShopInfo(id, out alipayInfo, ref message))
                                {
                                    // 失败
                                    _Global.WriteMessage("支付宝线上", "【API】" + _AlipayInfo.AgentID + "门店" + id + "【返回 门店详细信息失败】 " + message);
                                    // A failed detail lookup leaves this page's foreach, so the
                                    // rest of the shops on the page are skipped. The run then
                                    // moves on to the next page.
                                    break;
                                }

                                // 核对门店状态
                                if (string.IsNullOrWhiteSpace(alipayInfo.AuditStatus) || alipayInfo.AuditStatus != "AUDIT_SUCCESS")
                                {
                                    _Global.WriteMessage("支付宝线上", "【API】" + _AlipayInfo.AgentID + "门店" + id + "【门店状态不符】");
                                    // A shop not yet approved is skipped; the later shops on the
                                    // page are still checked.
                                    continue;
                                }

                                // The branch number from Alipay is trimmed before it is matched
                                // against BranchNo. A failed update is logged, and the next shop
                                // is still handled.
                                if (!InsertShopID(id, alipayInfo.BranchNo.Trim(), ref message))
                                {
                                    _Global.WriteMessage("支付宝线上", "【API】" + _AlipayInfo.AgentID + "门店" + alipayInfo.BranchNo.Trim() + "，shopid：" + id + "【更新失败】 " + message);
                                    continue;
                                }
                            }
                            // After a page is done, control goes to the loop test, which ends
                            // the run after the last page (pageCount).
                            continue;
                        }
                        // A null or empty page ends the run without a log entry, even if later
                        // pages remain.
                        return;
                    }

                } while (startIndex < Convert.ToInt32(pageCount));
            }
            catch (Exception ex)
            {
                // Exceptions, including a non-numeric pageCount in Convert.ToInt32, are only
                // logged. The method returns nothing, so the caller cannot see that the run
                // failed.
                _Global.WriteMessage("支付宝线上", "【API】" + _AlipayInfo.AgentID + "【发生异常】 " + ex.ToString());
            }
        }
    }

}
