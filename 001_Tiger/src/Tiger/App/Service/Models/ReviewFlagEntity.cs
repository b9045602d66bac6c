using System;
using System.Collections.Generic;

namespace Tiger.App.Service.Models
{
    public class ReviewFlagEntity
    {
    }
}
