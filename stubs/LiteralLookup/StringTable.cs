// Stand-in for the product's hidden string table (not part of this code). It decodes nothing:
// be(id) returns the placeholder "be" + id + ":" and nothing else.
namespace LiteralLookup
{
    public static class StringTable
    {
        public static string be(int id)
        {
            return "be" + id + ":";
        }
    }
}
