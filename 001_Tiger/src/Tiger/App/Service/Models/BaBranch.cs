using System;
using System.Collections.Generic;

namespace Tiger.App.Service.Models
{
    public class BaBranch
    {
            public string branch_no { get; set; }

}
}
