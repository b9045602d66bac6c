using System;
using System.Collections.Generic;

namespace Tiger.App.Service.Utility
{
    public class item_result
    {
    }
}
