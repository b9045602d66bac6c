/*
 * Builds a printer command for an item's QR code image and returns it wrapped in a TigerResult as
 * JSON. When img_name is empty, Execute copies its own fields into an imge_tag_create_request,
 * sets that request's db helper and uses the image and name of the first tag that
 * RealizeforTagname returns. Otherwise it loads the named image through a print_image_request
 * keyed "qrcode". A second print_image_request then turns the bitmap into TSPL or ESC_POS
 * commands, chosen by command_type.
 */
using Globals;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using System.Collections.Generic;
using System.Drawing;
using static Tiger.App.Service.Request.imge_tag_create_request;
using static Tiger.App.Service.Request.print_image_request;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 打印二维码
    /// </summary>
    public class print_image3_request : base_request, IRequest
    {
        public string item_no { get; set; }
        public string branch_no { get; set; }
        public string page_width { get; set; }
        public string tag_name { get; set; }
        public string img_name { get; set; }
        
        public string printer_mode { get; set; }
        public string command_type { get; set; }

        public string Execute()
        {

            Bitmap img = null;
            print_image_request print = null;
            image_command command = null;
            List<tmp_item_price_tag> wtf = null;

            string ct = command_type;
            if(string.IsNullOrEmpty(img_name))
            {
                imge_tag_create_request tag = new imge_tag_create_request();
                tag.serial_no = serial_no;
                tag.branch_no = branch_no;
                tag.item_no = item_no;
                tag.tag_name = tag_name;
                tag.page_width = page_width;
                tag.printer_mode = printer_mode;
                tag.uuid = uuid;
                
                tag.SetDbHelper();
                wtf = tag.RealizeforTagname(false);

                // If no tag rows come back there is nothing to print, so the report_b0360 error
                // key is returned before any command is built.
                if (wtf == null || wtf.Count == 0)
                {
                    Globals.Result.TigerResult<string> result = new Globals.Result.TigerResult<string>
                    {
                        Result = false,
                        ErrKey = "report_b0360"
                    };
                    return JsonConvert.SerializeObject(result);

                }
                // Only the first row is used, and img_name is overwritten so that the
                // print_image_request below receives the tag's image name.
                img = wtf[0].img;
                img_name = wtf[0].img_name;
            }
            else
            {
                img = new print_image_request()
                {
                    filename = this.img_name,
                    serial_no = serial_no,
                    key = "qrcode",
                    printer_mode = printer_mode,
                    uuid = uuid,

                }.GetImg();
            }

            print_image_request p = new print_image_request();
            p.printer_mode = printer_mode;
            p.serial_no = serial_no;
            p.filename = img_name;
            print = p;

            // A command_type other than these two exact strings, null included, gives an empty
            // image_command that is still serialized and returned.
            switch (ct)
            {
                case "TSPL":
                    command = print.TSPLPrintPic(img, tag_name);
                    break;
                case "ESC_POS":
                    command = print.ESCPrintPic(img);
                    break;
                default:
                    command = new image_command();
                    break;
            }
            // The bitmap is disposed on every path after the command is built, so img must not be
            // used after this line.
            img.Dispose();
            return JsonConvert.SerializeObject(new TigerResult<image_command>(command));
        }


        

        public string RequestName()
        {
            return "print_image3";
        }
    }
}
