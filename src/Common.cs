/*
 * Declares an internal class with only an empty public constructor.
 */
namespace HikkoshiServer
{
    internal class Common
    {
        public Common() 
        {

        }
    }
}
