using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aop.Api.Domain;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 门店图片：上传本地图片到支付宝，图片列表存入支付宝缓存
    /// </summary>
    public class UUpLoadImage : UserControl
    {
        public EventHandler NextAction;

        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public UUpLoadImage()
        {
            BackColor = Color.White;
            list.Columns.Add("图片ID", 200);
            list.Columns.Add("图片名称", 300);
            Button btn_upload = new Button { Name = "btn_upload", Text = "上传图片", Dock = DockStyle.Bottom, Height = 34 };
            btn_upload.Click += btn_upload_Click;
            Controls.Add(list);
            Controls.Add(btn_upload);
            AlipayHelper helper = AlipayHelper.Instance();
            if (helper.Images == null)
            {
                helper.Images = new List<AlipayBranchImageInfo>();
            }
            foreach (AlipayBranchImageInfo img in helper.Images)
            {
                list.Items.Add(new ListViewItem(new[] { img.ImageID, img.ImageName }));
            }
        }

        private void btn_upload_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp" };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            AlipayBranchImageInfo img;
            string message = "";
            if (!AlipayHelper.Instance().UpLoadImage(dialog.FileName, out img, ref message))
            {
                MessageBox.Show(message);
                return;
            }
            AlipayHelper.Instance().Images.Add(img);
            AlipayHelper.Instance().SetAlipayCacheData();
            list.Items.Add(new ListViewItem(new[] { img.ImageID, img.ImageName }));
            NextAction?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 资讯查询：按业务类型、方式和日期查询支付宝的门店申请单
    /// </summary>
    public class UQueryOption : UserControl
    {
        private readonly ComboBox cmb_type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
        private readonly ComboBox cmb_mode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
        private readonly DateTimePicker dtp_start = new DateTimePicker { Width = 120, Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker dtp_end = new DateTimePicker { Width = 120, Format = DateTimePickerFormat.Short };
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public UQueryOption()
        {
            BackColor = Color.White;
            cmb_type.DataSource = AlipayHelper.Instance().GetTransFlowType();
            cmb_type.DisplayMember = "Name";
            cmb_type.ValueMember = "Value";
            cmb_mode.DataSource = AlipayHelper.Instance().GetTransFlowMode();
            cmb_mode.DisplayMember = "Name";
            cmb_mode.ValueMember = "Value";
            dtp_start.Value = DateTime.Today.AddDays(-30);
            Button btn_query = new Button { Name = "btn_query", Text = "查询" };
            btn_query.Click += btn_query_Click;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { cmb_type, cmb_mode, dtp_start, dtp_end, btn_query });
            foreach (string c in new[] { "门店ID", "审核状态", "结果说明", "提交时间" })
            {
                list.Columns.Add(c, 150);
            }
            Controls.Add(list);
            Controls.Add(top);
        }

        private void btn_query_Click(object sender, EventArgs e)
        {
            string sumPage = "", message = "";
            List<BizOrderQueryResponse> orders = new List<BizOrderQueryResponse>();
            list.Items.Clear();
            if (!AlipayHelper.Instance().QueryInformation(Convert.ToString(cmb_type.SelectedValue), Convert.ToString(cmb_mode.SelectedValue),
                dtp_start.Value.ToString("yyyy-MM-dd"), dtp_end.Value.ToString("yyyy-MM-dd"), "1", ref sumPage, ref orders, ref message))
            {
                MessageBox.Show(message);
                return;
            }
            foreach (BizOrderQueryResponse order in orders)
            {
                list.Items.Add(new ListViewItem(new[] { order.ShopId, order.AuditState, order.ResultDesc, order.submitTime }));
            }
        }
    }

    /// <summary>
    /// 花呗分期商户设置：FQ 开头的参数，读存经全局对象
    /// </summary>
    public class UFQSellerSet : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, BackgroundColor = Color.White, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public UFQSellerSet()
        {
            BackColor = Color.White;
            grid.Columns.Add("key", "参数");
            grid.Columns.Add("value", "值");
            Button btn_enter = new Button { Name = "btn_enter", Text = "保存", Dock = DockStyle.Bottom, Height = 34 };
            btn_enter.Click += btn_enter_Click;
            Controls.Add(grid);
            Controls.Add(btn_enter);
            Dictionary<string, string> paras = new Dictionary<string, string>();
            W82RetMsg msg = GlobalHelper._Global.GetAlipayFQSetting(ref paras);
            if (!msg.State && !string.IsNullOrEmpty(msg.Msg))
            {
                MessageBox.Show(msg.Msg);
            }
            foreach (KeyValuePair<string, string> p in paras)
            {
                grid.Rows.Add(p.Key, p.Value);
            }
        }

        private void btn_enter_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> paras = new Dictionary<string, string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!row.IsNewRow && !string.IsNullOrEmpty(Convert.ToString(row.Cells[0].Value)))
                {
                    paras[Convert.ToString(row.Cells[0].Value)] = Convert.ToString(row.Cells[1].Value);
                }
            }
            MessageBox.Show(GlobalHelper._Global.SaveAlipayFQSetting(paras).Msg);
        }
    }
}
