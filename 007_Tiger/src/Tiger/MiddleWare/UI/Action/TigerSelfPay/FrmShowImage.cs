using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// 查看轮播图
    /// </summary>
    public class FrmShowImage : Form
    {
        public FrmShowImage(byte[] image)
        {
            Text = "查看图片";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 600);
            PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            if (image != null && image.Length > 0)
            {
                picture.Image = Image.FromStream(new MemoryStream(image));
            }
            Controls.Add(picture);
        }
    }
}
