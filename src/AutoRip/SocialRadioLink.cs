/*
 * A mutable name and URL pair exposed as ISocialRadioLink. The constructor sets both values, and
 * each property reads or replaces its field directly.
 */
namespace AutoRip
{
    class SocialRadioLink : ISocialRadioLink
    {
        private string name;
        private string url;
        public SocialRadioLink(string n, string u) { name = n; url = u; }

        public virtual string Name
        {        
            get { return name; }
            set { name = value; }
        }

        public virtual string Url
        {
            get { return url; }
            set { url = value; }
        }
    }
}
