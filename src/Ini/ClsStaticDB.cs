/*
 * Process-wide database paths that AbstractPatch reads to build its connection strings.
 */
namespace FeeKiriToDotNetConvert.Ini
{
    public static class ClsStaticDB // グローバルな変数たち 的な存在
    {
        public static string StaticDB { get; set; }
        public static string StaticKihonDB { get; set; }
    }
}
