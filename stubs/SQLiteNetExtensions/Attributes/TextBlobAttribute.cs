// Stand-in for SQLiteNetExtensions (package SQLiteNetExtensions): marks a property kept as JSON text in another,
// text, property of the same object. sqlite-net itself leaves the marked property out of the table.
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    public class TextBlobAttribute : IgnoreAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; }
    }
}
