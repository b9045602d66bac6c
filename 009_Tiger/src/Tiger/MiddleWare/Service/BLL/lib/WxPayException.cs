/*
 * Subclasses Exception with no members, so only its parameterless constructor exists.
 */
using System;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    public class WxPayException : Exception 
    {
    }
}
