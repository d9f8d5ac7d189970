/*
 * Static string fields shared by the HTML printing code: an asterisk separator line, and short
 * style identifiers for object headers and property tables.
 */
namespace Evvofen.ObvoRa.Types
{
    public static class CSSPrintClasses
    {
        /// <summary>
        /// The only field holding markup rather than a bare identifier.
        /// </summary>
        public static string OBJECT_SEPARATOR = "********************************************************<br />";
        public static string OBJ_TYPE_HEADER = "objTypeHdr";
        public static string OBJ_HEADER = "objHeader";
        public static string OBJ_DESC = "objDesc";
        public static string PROP_NAME = "propName";
        public static string PROP_VALUE = "propVal";
        public static string PROP_TABLE = "propTbl";
    }
}
