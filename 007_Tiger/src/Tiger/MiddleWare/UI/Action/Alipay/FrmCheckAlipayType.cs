/*
 * A modal dialog where the user picks one of two radio options; the Load handler preselects a
 * button from Alipay2Helper.GetVersion(), and confirming stores the choice and closes with OK.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
  public class FrmCheckAlipayType : FrmNewBase
  {
      public FrmCheckAlipayType()
      {
          InitializeComponent();
      }

    /// <summary>
    /// Read by the caller after the dialog closes; true only if rbtn_checkkoubei was checked when
    /// the user confirmed.
    /// </summary>
    public bool isCheckKouBeiPay;
    private IContainer components;
    private RadioButton rbtn_checkkoubei;
    private RadioButton rbn_alipay;
    private Button btn_enter;
    private Label label3;

    private void btn_enter_Click(object sender, EventArgs e)
    {
      if (this.rbtn_checkkoubei.Checked)
      {
        this.isCheckKouBeiPay = true;
      }
      else
      {
        this.isCheckKouBeiPay = false;
      }
      // Setting DialogResult closes the modal form.
      this.DialogResult = DialogResult.OK;
    }

    private void rbn_alipay_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void FrmCheckAlipayType_Load(object sender, EventArgs e)
    {
      try
      {
        var version = Alipay2Helper.GetVersion();
        if (version != null)
        {
          // An empty version returns early, keeping the designer's default selection.
          if (version.Length == 0)
            return;
        }
        if (version != Alipay2Helper.VERSION_1)
          this.rbn_alipay.Checked = true;
      }
      catch (Exception ex)
      {
        // Lookup failures are shown to the user, and the form still opens.
        MessageBox.Show(ex.Message);
      }

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
          this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmCheckAlipayType));
      this.rbtn_checkkoubei = new RadioButton();
      this.rbn_alipay = new RadioButton();
      this.btn_enter = new Button();
      this.label3 = new Label();
      this.SuspendLayout();
      this.rbtn_checkkoubei.AutoSize = true;
      this.rbtn_checkkoubei.Location = new System.Drawing.Point(123, 109);
      this.rbtn_checkkoubei.Name = "rbtn_checkkoubei";
      this.rbtn_checkkoubei.Size = new System.Drawing.Size(191, 16);
      this.rbtn_checkkoubei.TabIndex = 2;
      this.rbtn_checkkoubei.Text = "使用支付宝口碑设备进行交易";
      this.rbtn_checkkoubei.UseVisualStyleBackColor = true;
      this.rbn_alipay.AutoSize = true;
      this.rbn_alipay.Checked = true;
      this.rbn_alipay.Location = new System.Drawing.Point(123, 76);
      this.rbn_alipay.Name = "rbn_alipay";
      this.rbn_alipay.Size = new System.Drawing.Size(137, 16);
      this.rbn_alipay.TabIndex = 3;
      this.rbn_alipay.TabStop = true;
      this.rbn_alipay.Text = "使用支付宝授权二维码";
      this.rbn_alipay.UseVisualStyleBackColor = true;
      this.rbn_alipay.CheckedChanged += new EventHandler(this.rbn_alipay_CheckedChanged);
      this.btn_enter.ForeColor = System.Drawing.SystemColors.WindowText;
      this.btn_enter.Location = new System.Drawing.Point(246, 144);
      this.btn_enter.Name = "btn_enter";
      this.btn_enter.Size = new System.Drawing.Size(117, 41);
      this.btn_enter.TabIndex = 46;
      this.btn_enter.Text = "确定";
      this.btn_enter.UseVisualStyleBackColor = true;
      this.btn_enter.Click += new EventHandler(this.btn_enter_Click);
      this.label3.Location = new System.Drawing.Point(29, 213);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(566, 42);
      this.label3.TabIndex = 48;
      this.label3.Text = "请您根据实际设备情况选择交易方式，如果不确定，您可以联系支付宝客服（QQ：4008868688）";
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.BtnCloseVisible = true;
      this.BtnHelpVisible = true;
      this.BtnMinVisible = true;
      this.ClientSize = new System.Drawing.Size(607, 304);
      this.Controls.Add(label3);
      this.Controls.Add(btn_enter);
      this.Controls.Add(rbn_alipay);
      this.Controls.Add(rbtn_checkkoubei);
      this.Name = "FrmCheckAlipayType";
      this.Text = "FrmCheckAlipayType";
      this.TsbVisible = true;
      this.Load += new EventHandler(this.FrmCheckAlipayType_Load);
      this.Controls.SetChildIndex(rbtn_checkkoubei, 0);
      this.Controls.SetChildIndex(rbn_alipay, 0);
      this.Controls.SetChildIndex(btn_enter, 0);
      this.Controls.SetChildIndex(label3, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
