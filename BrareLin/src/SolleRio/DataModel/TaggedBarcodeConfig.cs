using System;
using System.CodeDom.Compiler;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SolleRio.DataModel
{
    [DataServiceKey("Id")]
    public class TaggedBarcodeConfig : BarcodeConfig
    {
        public const string EXPANDSTRING = "ConfigType,Segments/SegmentType";

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _StartTag;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _EndTag;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DataServiceCollection<TaggedBarcodeSegment> _Segments = new DataServiceCollection<TaggedBarcodeSegment>(null, TrackingMode.None);

        public override void ProcessBarcode(string barcode, bool resetValues = false)
        {
            if (Segments.Count > 0)
            {
                var pattern = new StringBuilder();
                var counter = 0;
                foreach (var s in Segments.OrderBy(s => s.Index))
                {
                    s.InternalName = "V" + counter;
                    pattern.Append("(");
                    pattern.Append(ReplaceSpecialCharacters(StartTag));
                    pattern.Append(ReplaceSpecialCharacters(s.TagName));
                    pattern.Append(ReplaceSpecialCharacters(EndTag));
                    pattern.Append(")?");
                    pattern.Append("(?<" + s.InternalName + ">[a-zA-Z0-9]*)");
                    counter++;
                }

                pattern.Append(".*");

                var groups = Regex.Match(barcode, pattern.ToString())?.Groups;
                foreach (var s in Segments.OrderBy(s => s.Index))
                {
                    if (groups?.Count > 0)
                    {
                        s.Value = groups[s.InternalName].Value;
                    }
                    else
                    {
                        s.Value = string.Empty;
                    }
                }
            }
        }

        public static string ReplaceSpecialCharacters(string text)
        {
            // An unset tag adds nothing to the pattern; a set one is matched as literal text.
            return Regex.Escape(text ?? string.Empty);
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static TaggedBarcodeConfig CreateTaggedBarcodeConfig(Guid ID, DateTime created, DateTime lastUpdated, int index, long sequenceNumber)
        {
            return new TaggedBarcodeConfig
            {
                Id = ID,
                Created = created,
                LastUpdated = lastUpdated,
                Index = index,
                SequenceNumber = sequenceNumber
            };
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string StartTag
        {
            get
            {
                return _StartTag;
            }
            set
            {
                _StartTag = value;
                OnPropertyChanged("StartTag");
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string EndTag
        {
            get
            {
                return _EndTag;
            }
            set
            {
                _EndTag = value;
                OnPropertyChanged("EndTag");
            }
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DataServiceCollection<TaggedBarcodeSegment> Segments
        {
            get
            {
                return _Segments;
            }
            set
            {
                _Segments = value;
                OnPropertyChanged("Segments");
            }
        }
    }
}
