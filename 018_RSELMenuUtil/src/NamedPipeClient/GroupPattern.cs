/*
 * A named pattern string paired with a Delete flag, which both constructors start at false.
 */
namespace NamedPipeClient
{
    public class GroupPattern
    {
        public string PatternName;
        public string Pattern;
        public bool Delete;

        public GroupPattern()
        {
            Delete = false;
        }
        public GroupPattern(string name, string pattern )
        {
            this.PatternName    = name;
            this.Pattern  = pattern;
            this.Delete   = false;
        }

    }
}
