using System;
using System.CodeDom.Compiler;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace SolleRio.DataModel
{
    [DataServiceKey("Id")]
    public class TaggedSizedBarcodeConfig : BarcodeConfig
    {
        public const string EXPANDSTRING = "ConfigType,Segments/SegmentType";

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _StartTag;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _EndTag;

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DataServiceCollection<TaggedSizedBarcodeSegment> _Segments = new DataServiceCollection<TaggedSizedBarcodeSegment>(null, TrackingMode.None);

        public override void ProcessBarcode(string barcode, bool resetValues = false)
        {
            if (!string.IsNullOrEmpty(barcode) && Segments.Count > 0)
            {
                if (resetValues)
                {
                    foreach (var segment in Segments)
                    {
                        segment.Value = string.Empty;
                    }
                }

                // An unset or empty tag has nothing to remove.
                if (!string.IsNullOrEmpty(StartTag)) barcode = barcode.Replace(StartTag, "");
                if (!string.IsNullOrEmpty(EndTag)) barcode = barcode.Replace(EndTag, "");
                while (barcode.Length > 0)
                {
                    if (barcode.Length > 2)
                    {
                        var segment = GetNextSegment(barcode);
                        if (segment == null)
                        {
                            break;
                        }
                        // GetNextSegment chose the segment by the start of the barcode, so the tag is
                        // matched there and as literal text.
                        var segmentValue = Regex.Match(barcode, "^" + Regex.Escape(segment.TagName) + @"\w{" + segment.Length + "," + segment.Length + "}").ToString();
                        if (segmentValue.Length > 0)
                        {
                            // Only the matched segment at the start is cut off; the same text later
                            // in the barcode belongs to other segments.
                            string temp = barcode.Substring(segmentValue.Length);
                            if (barcode != temp)
                            {
                                barcode = temp;
                            }
                            else
                            {
                                barcode = barcode.Substring(2);
                            }

                            //remove the first occurrance of segment.TagName 
                            var regex = new Regex(Regex.Escape(segment.TagName));
                            segmentValue = regex.Replace(segmentValue, "", 1); 
                            segment.Value = segmentValue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        barcode = string.Empty;
                    }
                }
            }
        }

        public TaggedSizedBarcodeSegment GetNextSegment(string barcode)
        {
            TaggedSizedBarcodeSegment result = null;
            if (barcode.Length > 2)
            {
                var code1 = barcode.Substring(0, 2);
                var sizedSegments1 = Segments.Where(s => s.TagName.Equals(code1, System.StringComparison.InvariantCultureIgnoreCase) || s.TagName.StartsWith(code1, System.StringComparison.InvariantCultureIgnoreCase)).ToList();
                if (sizedSegments1.Count > 0)
                {
                    if (sizedSegments1.Count == 1)
                    {
                        result = sizedSegments1.First();
                    }
                    else
                    {
                        var code2 = barcode.Substring(0, 3);
                        var sizedSegments2 = sizedSegments1.Where(s => s.TagName.Equals(code2, System.StringComparison.InvariantCultureIgnoreCase) || s.TagName.StartsWith(code2, System.StringComparison.InvariantCultureIgnoreCase)).ToList();
                        if (sizedSegments2.Count > 0)
                        {
                            if (sizedSegments2.Count == 1)
                            {
                                result = sizedSegments2.First();
                            }
                            else
                            {
                                if (barcode.Length > 3)
                                {
                                    var code3 = barcode.Substring(0, 4);
                                    var sizedSegments3 = sizedSegments2.Where(s => s.TagName.Equals(code3, System.StringComparison.InvariantCultureIgnoreCase)).ToList();
                                    if (sizedSegments3.Count > 0)
                                    {
                                        result = sizedSegments3.First();
                                    }
                                    else
                                    {
                                        result = sizedSegments2.First();
                                    }
                                }
                                else
                                {
                                    result = sizedSegments2.First();
                                }
                            }
                        }
                        else
                        {
                            result = sizedSegments1.First();
                        }
                    }
                }
            }
            return result;
        }

        [GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static TaggedSizedBarcodeConfig CreateTaggedSizedBarcodeConfig(Guid ID, DateTime created, DateTime lastUpdated, int index, long sequenceNumber)
        {
            return new TaggedSizedBarcodeConfig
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
        public DataServiceCollection<TaggedSizedBarcodeSegment> Segments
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
