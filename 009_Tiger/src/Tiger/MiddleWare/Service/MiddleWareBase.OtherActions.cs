using System;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// MiddleWareBase.YunPayAndPartners 调用、而源码中没有的帮助方法：文本内容与身份证图片的来源不在源码中，
    /// 它们按调用方处理失败的方式答复失败。
    /// </summary>
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        private static string GetOtherAction(string par1, string par2)
        {
            throw new NotSupportedException("GetOtherAction");
        }

        private static W82RetItemImageMsg getIDCardImage(string key)
        {
            return new W82RetItemImageMsg() { State = false, ExistsImage = false };
        }
    }

    public static class FilesHelper
    {
        public static string CheckFilesInfo(string content, string par1, string par2)
        {
            throw new NotSupportedException("CheckFilesInfo");
        }
    }
}
