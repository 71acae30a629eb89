/*
 * Holds a pager message text and the list of recipients it is sent to.
 */
using System.Collections.Generic;

namespace Demo
{
    public class Cityruf
    {
        public string Message { get; set; }

        public List<string> To { get; set; }
    }
}
