/*
 * Manages Alipay shop records on a UserControl. A background loop keeps re-sending an
 * authorization URL, and the click handlers pull or import shop lists through the shared
 * GlobalHelper.TigerDataHelper before querying it again. Shops are listed by brand name, and
 * selecting one fills the detail fields. The main image or authorization letter can be uploaded
 * and then saved back to the shop record. The _list field and the lstAlipayShop items share index
 * order, so FrushList must run after _list changes and every selection handler looks up _list by
 * list box position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ServiceModel;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UQueryShop : UserControl
    {
        /// <summary>
        /// Shops from the last query or initialization; item i of lstAlipayShop is _list[i] because
        /// FrushList adds them in the same order.
        /// </summary>
        private List<AlipayShopInfo> _list;
        /// <summary>
        /// Thread started by AutoRefresh to run the Refresh loop.
        /// </summary>
        private Thread t_Refresh;
        /// <summary>
        /// Static, so every UQueryShop instance shares it when replacing the global data helper.
        /// </summary>
        private static readonly object _helperLock = new object();

        /// <summary>
        /// The thread is marked as a background thread so it does not keep the process alive when
        /// the application exits.
        /// </summary>
        private void AutoRefresh()
        {
            t_Refresh = new Thread(new ThreadStart(Refresh));
            t_Refresh.IsBackground = true;
            t_Refresh.Start();
        }

        private void Refresh()
        {
            // Runs until an exception hits the catch below, pausing 500 ms after each pass.
            while (true)
            {
                var _AlipaySetting = AlipayHelper._AlipayHelper;

                List<string> pids = (from a in _AlipaySetting
                                     select a.AlipayPID).ToList();
                string pid = string.Join(",", pids.ToArray());

                // With no Alipay settings, the pass makes no calls and only sleeps.
                if (_AlipaySetting.Count > 0)
                {
                    try
                    {
                    var url = AlipayHelper.ReCreatePublicUrl();
                    var sVerify = AlipayHelper.AlipyReturnVerify(url);

                    // The verification string can come back HTML-escaped, so "&amp;" is unescaped
                    // before it is appended to the URL. For example, "a=1&amp;b=2" becomes
                    // "a=1&b=2".
                    sVerify = sVerify.Replace("&amp;", "&");
                    url = url + sVerify;

                        MiddleWareArgs _MiddleWareArgs = new MiddleWareArgs();

                        // Replacement of the global helper happens under the shared lock. The
                        // wcfService is used when HttpsTls is set or no helper exists yet;
                        // otherwise the old helper's TigerDataService is reused.
                        lock (_helperLock)
                        {
                            var oldHelper = GlobalHelper.tigerDataHelper;

                            GlobalHelper.tigerDataHelper = new TigerDataHelper(
                                _MiddleWareArgs.HttpsTls || oldHelper == null ? GlobalHelper.wcfService : oldHelper.TigerDataService,
                                _MiddleWareArgs.HttpsTls, GlobalHelper.SSLThumbprint);
                        }


                        // The returned message is not inspected, so the loop goes on whatever the
                        // service answers.
                        W82NewRetMsg RetMsg = GlobalHelper.TigerDataHelper.AddAlipayOtherISVShopPayAuth(url,
                            _MiddleWareArgs.HttpsTls);
                    }
                    catch (Exception ex)
                    {
                        // Any failure is shown, logged, and then ends the loop through break, so
                        // auto refresh stays stopped until AutoRefresh starts a new thread.
                        MessageBox.Show(ex.Message);
                        MiddleWareHelper.log4net.Error(string.Format("ActionClass:UQueryShop,Function:{0}_同步云端1——线程启动未响应错误!", Win32API.GetCurrentMethodName()), ex);
                        break;
                    }
                }

                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Builds the public URL and its verify string and makes sure a data helper exists. It then
        /// asks the service to authorize the shop list; failures are shown and logged but not
        /// rethrown.
        /// </summary>
        private void AuthShopList()
        {
            try
            {
                string url = AlipayHelper.ReCreatePublicUrl();
                string sign = AlipayHelper.AlipyReturnVerify(url);

                MiddleWareArgs _MiddleWareArgs = new MiddleWareArgs();

                // A helper is built only when none is present, using the same service choice as in
                // Refresh.
                if (GlobalHelper.TigerDataHelper == null)
                {
                    GlobalHelper.tigerDataHelper = new TigerDataHelper(
                        _MiddleWareArgs.HttpsTls || GlobalHelper.tigerDataHelper == null ? GlobalHelper.wcfService : GlobalHelper.tigerDataHelper.TigerDataService,
                        _MiddleWareArgs.HttpsTls, GlobalHelper.SSLThumbprint);
                }

                W82NewRetMsg RetMsg = GlobalHelper.TigerDataHelper.AuthAlipayShopList(url, sign,
                    _MiddleWareArgs.HttpsTls);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MiddleWareHelper.log4net.Error(string.Format("ActionClass:UQueryShop,Function:{0}_拉取门店!", Win32API.GetCurrentMethodName()), ex);
            }
        }

        /// <summary>
        /// Follows the same steps as AuthShopList but imports shop records. Exceptions are
        /// swallowed without any message, so lblReadIn_Click still goes on to the query.
        /// </summary>
        private void ImportRecord()
        {
            try
            {
                string url = AlipayHelper.ReCreatePublicUrl();
                string sign = AlipayHelper.AlipyReturnVerify(url);

                MiddleWareArgs _MiddleWareArgs = new MiddleWareArgs();

                if (GlobalHelper.TigerDataHelper == null)
                {
                    GlobalHelper.tigerDataHelper = new TigerDataHelper(
                        _MiddleWareArgs.HttpsTls || GlobalHelper.tigerDataHelper == null ? GlobalHelper.wcfService : GlobalHelper.tigerDataHelper.TigerDataService,
                        _MiddleWareArgs.HttpsTls, GlobalHelper.SSLThumbprint);
                }

                W82NewRetMsg RetMsg = GlobalHelper.TigerDataHelper.ImportAlipayShopRecord(url, sign,
                    _MiddleWareArgs.HttpsTls);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the list box from _list, one brand name per shop, keeping the index match that
        /// the selection handlers rely on.
        /// </summary>
        private void FrushList()
        {
            lstAlipayShop.Items.Clear();

            foreach (AlipayShopInfo f in _list)
                lstAlipayShop.Items.Add(f.brand_name);
        }

        /// <summary>
        /// Rebinds the PID list and fills isv_uid_text. It then clears the selection, every detail
        /// field and checkbox, and replaces _list with an empty list.
        /// </summary>
        private void initializeInfo()
        {
            lstAlipayPID.DataSource = AlipayHelper.AlipayPID;
            lstAlipayPID.DisplayMember = "text";
            lstAlipayPID.ValueMember = "value";

            // Only the first entry's Token in _AlipayHelper is used; with no entries the field is
            // left empty.
            isv_uid_text.Text = AlipayHelper._AlipayHelper.Count > 0 ? AlipayHelper._AlipayHelper[0].Token : "";

            lstAlipayShop.SelectedIndices.Clear();
            txtBrandName.Text = "";
            txtBrandLogo.Text = "";
            txtMainShopName.Text = "";
            txtAddress.Text = "";
            txtLongitude.Text = "";
            txtLatitude.Text = "";
            txtContactNumber.Text = "";
            txtNotifyMobile.Text = "";
            txtAvgPrice.Text = "";
            txtValueAdded.Text = "";
            txtMainImage.Text = "";
            txtAuditImages.Text = "";
            txtBusinessTime.Text = "";
            txtLicence.Text = "";
            txtLicenceCode.Text = "";
            txtLicenceName.Text = "";
            txtBusinessCertificate.Text = "";
            txtBusinessCertificateExpires.Text = "";
            txtAuthLetter.Text = "";

            chkWiFi.Checked = false;
            chkParking.Checked = false;
            chkNoSmoking.Checked = false;
            chkBox.Checked = false;
            chkIsOperatingOnline.Checked = false;

            _list = new List<AlipayShopInfo>();
        }

        /// <summary>
        /// Pulls the shop list from the service, then re-queries so the list box shows the result.
        /// </summary>
        private void lblRefresh_Click(object sender, EventArgs e)
        {
            AuthShopList();
            btnQuery_Click(sender, e);
        }

        /// <summary>
        /// Imports shop records, then re-queries so the list box shows the result.
        /// </summary>
        private void lblReadIn_Click(object sender, EventArgs e)
        {
            ImportRecord();
            btnQuery_Click(sender, e);
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            showLoading();
            string pid = txtAlipayPID.Text;
            // An empty PID or the "全部" entry means the query is not filtered by PID.
            if (pid == "" || pid == "全部")
                pid = "";

            string storeid = "";
            // With no store selected, or the "全部" entry selected, storeid stays empty and the
            // query is not filtered by store.
            if (txtStoreID.SelectedItem != null)
            {
                if (txtStoreID.SelectedItem.ToString() != "全部")
                    storeid = txtStoreID.SelectedItem.ToString();
            }


            // Queries by the ISV uid text plus the two filters and replaces _list. If this throws,
            // FrushList and closeLoading are not reached.
            this._list = GlobalHelper.TigerDataHelper.GetAlipayShopInfo(isv_uid_text.Text, pid, storeid);

            FrushList();
            closeLoading();
        }

        private void lblInitialize_Click(object sender, EventArgs e)
        {
            initializeInfo();
        }

        private void lstAlipayShop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is selected, so the fields keep their current values.
            if (lstAlipayShop.SelectedIndices.Count <= 0)
                return;
            int index = lstAlipayShop.SelectedIndices[0];

            // The index is valid for _list because FrushList built the list box items from it.
            var Shop = _list[index];

            // Matches against the "value" member bound in initializeInfo.
            lstAlipayPID.SelectedValue = Shop.isv_uid;
            txtStoreID.SelectedItem=Shop.store_id;
            txtBrandName.Text = Shop.brand_name;
            txtBrandLogo.Text = Shop.brand_logo;
            txtMainShopName.Text = Shop.main_shop_name;
            txtAddress.Text = Shop.address;
            txtLongitude.Text = Shop.longitude;
            txtLatitude.Text = Shop.latitude;
            txtContactNumber.Text = Shop.contact_number;
            txtNotifyMobile.Text = Shop.notify_mobile;
            txtAvgPrice.Text = Shop.avg_price.ToString();
            txtValueAdded.Text = Shop.value_added;
            txtMainImage.Text = Shop.main_image;
            txtAuditImages.Text = Shop.audit_images;
            txtBusinessTime.Text = Shop.business_time;
            txtLicence.Text = Shop.licence;
            txtLicenceCode.Text = Shop.licence_code;
            txtLicenceName.Text = Shop.licence_name;
            txtBusinessCertificate.Text = Shop.business_certificate;
            txtBusinessCertificateExpires.Text = Shop.business_certificate_expires;
            txtAuthLetter.Text = Shop.auth_letter;

            chkIsOperatingOnline.Checked = Shop.is_operating_online;
            chkWiFi.Checked = Shop.wifi;
            chkParking.Checked = Shop.parking;
            chkNoSmoking.Checked = Shop.no_smoking;
            chkBox.Checked = Shop.box;
        }

        /// <summary>
        /// Uploads the main image for the selected shop. Uploadfile leaves the resulting URL in
        /// Rspurl; when it is not null, the URL goes into the text box and the shop object, and the
        /// record is saved under its TigerShopId.
        /// </summary>
        private void lblShopId_Click(object sender, EventArgs e)
        {

            if (lstAlipayShop.SelectedIndices.Count <= 0)
                return;
            var Shop = _list[lstAlipayShop.SelectedIndices[0]];

            // Requires a PID to be selected, since SelectedValue is dereferenced directly.
            string AlipayId = lstAlipayPID.SelectedValue.ToString();

            // The upload API name is passed in api_func, with app_auth_token left empty.
            string url = AlipayHelper.ReCreateGlobalUrl(AlipayId) + "&app_auth_token=&api_func=alipay.offline.material.image.upload";

            Uploadfile.SubmissionMaterial(url, GlobalHelper.alipayPublicKey, GlobalHelper.alipayPrivateKey);

                if(Uploadfile.Rspurl!=null)
                {
                txtMainImage.Text = Uploadfile.Rspurl;
                Shop.main_image = Uploadfile.Rspurl;            
                GlobalHelper.TigerDataHelper.ChangeAlipayShopRecord(Shop, Shop.TigerShopId);
                }
        }

        /// <summary>
        /// Opens the authorization-letter dialog for the selected shop and PID, and saves any
        /// returned letter the same way the main image is saved.
        /// </summary>
        private void lblAuthLetter_Click(object sender, EventArgs e)
        {
            if (lstAlipayShop.SelectedIndices.Count <= 0)
                return;
            var Shop = _list[lstAlipayShop.SelectedIndices[0]];

            string AlipayId = lstAlipayPID.SelectedValue.ToString();

            string ShopId = Shop.store_id;
            string ShopName = Shop.brand_name;
            string url = AlipayHelper.ReCreateGlobalUrl(AlipayId);

            Form form = this.FindForm();
            CAuthLetter cAuthLetter = new CAuthLetter(url, ShopId, ShopName, AlipayId);

            // The dialog is shown only when the hosting form's handle exists; otherwise a message
            // asks the user to open the shop album first.
            if (form.IsHandleCreated)
                cAuthLetter.ShowDialog();
            else
                MessageBox.Show("请先打开相应的门店相册!");

            // Checked whether or not the dialog was shown; a null result leaves the shop
            // unchanged.
            if (cAuthLetter._AuthLetter != null)
            {
                txtAuthLetter.Text = cAuthLetter._AuthLetter;
                Shop.auth_letter = cAuthLetter._AuthLetter;
                GlobalHelper.TigerDataHelper.ChangeAlipayShopRecord(Shop, Shop.TigerShopId);
            }

        }
    }
}
