// 替身（stand-in）：代替电子发票平台的开票接口（公共接口 CreateCertImage：按流水单号、操作员号和流水信息开具电子发票）。
// 该平台是外部系统，本机不可达；此替身不联系任何地址，每次都答复“未开具”（State=false），从不答复成功。
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service
{
    public static class CreateCertImageHelper
    {
        public static W82RetMsg CreateCertImage(string parameters, byte[] content)
        {
            return new W82RetMsg() { State = false, Msg = "电子发票平台不可用，未开具" };
        }
    }
}
