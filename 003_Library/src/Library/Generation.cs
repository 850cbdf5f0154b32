using Cylavel.Tags;
using Cylavel.Common;

namespace Cylavel.Library
{
    public class Generation
    {
        public enum Type
        {
            Sequence,
            Direct,
            Level        
        }
    }
}
