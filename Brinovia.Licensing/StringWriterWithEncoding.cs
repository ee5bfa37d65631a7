using System;
using System.IO;
using System.Text;

namespace Brinovia.Licensing
{
    /// <summary>
    /// StringWriter that reports the encoding it is given, so that an XmlSerializer writing to it
    /// puts that encoding into the XML declaration instead of UTF-16.
    /// </summary>
    public class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding _encoding;

        public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding
        {
            get
            {
                return _encoding;
            }
        }
    }
}
