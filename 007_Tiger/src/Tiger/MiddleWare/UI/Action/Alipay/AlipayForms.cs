using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 选择门店图片：一张或多张本地图片，上传到支付宝后得到图片 ID（多张以逗号分隔）
    /// </summary>
    public class FrmImageChoose : Form
    {
        private readonly TextBox tb_images = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
        private readonly bool multi;

        public string ImageVal { get; private set; }

        public FrmImageChoose(string imageVal, bool multi)
        {
            this.multi = multi;
            ImageVal = imageVal;
            Text = "选择图片";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 90);
            tb_images.Text = imageVal;
            Button btn_choose = new Button { Text = "选择并上传", Dock = DockStyle.Left, Width = 120 };
            Button btn_enter = new Button { Text = "确定", Dock = DockStyle.Right, Width = 100, DialogResult = DialogResult.OK };
            btn_choose.Click += btn_choose_Click;
            btn_enter.Click += (s, e) => ImageVal = tb_images.Text;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            bottom.Controls.Add(btn_choose);
            bottom.Controls.Add(btn_enter);
            Controls.Add(tb_images);
            Controls.Add(bottom);
        }

        private void btn_choose_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Multiselect = multi, Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp" };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            List<string> ids = multi && !string.IsNullOrEmpty(tb_images.Text) ? tb_images.Text.Split(',').ToList() : new List<string>();
            foreach (string file in dialog.FileNames)
            {
                AlipayBranchImageInfo img;
                string message = "";
                if (!AlipayHelper.Instance().UpLoadImage(file, out img, ref message))
                {
                    MessageBox.Show(message);
                    return;
                }
                ids.Add(img.ImageID);
            }
            tb_images.Text = string.Join(",", ids);
        }
    }

    /// <summary>
    /// 门店查询出错的门店列表
    /// </summary>
    public class UErrorInfoView : UserControl
    {
        public UErrorInfoView(List<ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse> errors)
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("门店ID", 160);
            list.Columns.Add("错误信息", 400);
            foreach (ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse error in errors)
            {
                list.Items.Add(new ListViewItem(new[] { error.shop_id, error.error_response == null ? "" : error.error_response.sub_msg }));
            }
            Controls.Add(list);
        }
    }

    /// <summary>
    /// 门店查询的对话框（放一个页面）
    /// </summary>
    public class FrmQueryAlipayShop_dialog : Form
    {
        public FrmQueryAlipayShop_dialog(Control view)
        {
            Text = "门店查询";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 360);
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
        }
    }

    /// <summary>
    /// 授权前的确认
    /// </summary>
    public class FrmAuthConfirm : Form
    {
        public FrmAuthConfirm()
        {
            Text = "支付宝授权";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 120);
            Controls.Add(new Label { Text = "将为本中间件申请支付宝第三方应用授权，授权后支付宝交易经本中间件处理。是否继续？", Dock = DockStyle.Fill });
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            bottom.Controls.Add(new Button { Text = "确定", Dock = DockStyle.Left, DialogResult = DialogResult.OK });
            bottom.Controls.Add(new Button { Text = "取消", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel });
            Controls.Add(bottom);
        }
    }

    /// <summary>
    /// 授权说明：在支付宝商家平台完成授权后，把合作伙伴 PID 填入设置页
    /// </summary>
    public class FrmAuth : Form
    {
        public FrmAuth()
        {
            Text = "支付宝授权";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 120);
            Controls.Add(new Label { Text = "请使用支付宝商家账号在支付宝商家平台完成第三方应用授权，然后在设置页填入合作伙伴PID并保存。", Dock = DockStyle.Fill });
            Controls.Add(new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK });
        }
    }
}
