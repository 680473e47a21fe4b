/*
 * Tests for the SolleRio data model. They check how two barcode configs split a scanned string
 * into tagged segments, the fixed tables of sequence and data-source types, and the Create
 * factories and change events of several entities. Each barcode test builds a new config through
 * TaggedConfig or SizedConfig, so values written by ProcessBarcode in one test never reach
 * another.
 */
using System;
using System.Linq;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.BrareLin
{
    public class DataModelTests
    {
        /// <summary>
        /// The two segments are added out of order: the one for tag "10" has Index 2 and the one
        /// for "01" has Index 1. The tests after this expect segments to be matched by Index and
        /// not by list position.
        /// </summary>
        private static TaggedBarcodeConfig TaggedConfig()
        {
            var config = TaggedBarcodeConfig.CreateTaggedBarcodeConfig(Guid.NewGuid(), DateTime.UtcNow, DateTime.UtcNow, 0, 1);
            config.StartTag = "(";
            config.EndTag = ")";
            config.Segments.Add(new TaggedBarcodeSegment { Index = 2, TagName = "10" });
            config.Segments.Add(new TaggedBarcodeSegment { Index = 1, TagName = "01" });
            return config;
        }

        [Fact]
        public void TaggedBarcodeIsSplitInSegmentOrder()
        {
            var config = TaggedConfig();
            config.ProcessBarcode("(01)04012345(10)LOT7");

            Assert.Equal("04012345", config.Segments.Single(s => s.TagName == "01").Value);
            Assert.Equal("LOT7", config.Segments.Single(s => s.TagName == "10").Value);
            // The test expects InternalName "V0" for the segment with Index 1.
            Assert.Equal("V0", config.Segments.Single(s => s.TagName == "01").InternalName);
        }

        [Fact]
        public void TaggedBarcodeKeepsOnlyWhatFollowsTheSegmentOrder()
        {
            var config = TaggedConfig();
            // The tags come in reverse Index order here. The test expects "01" to end up empty
            // while "10" keeps "LOT7".
            config.ProcessBarcode("(10)LOT7(01)04012345");
            Assert.Equal("", config.Segments.Single(s => s.TagName == "01").Value);
            Assert.Equal("LOT7", config.Segments.Single(s => s.TagName == "10").Value);

            // A second call on the same config replaces earlier values: "10" held "LOT7" before
            // this call and must be "" after it, even though resetValues is not passed.
            config.ProcessBarcode("(99)XYZ(01)04012345");
            Assert.All(config.Segments, s => Assert.Equal("", s.Value));
        }

        /// <summary>
        /// Tags have different lengths (two or three characters), and "210" and "211" share the
        /// prefix "21". Each tag's value has a fixed Length.
        /// </summary>
        private static TaggedSizedBarcodeConfig SizedConfig()
        {
            var config = TaggedSizedBarcodeConfig.CreateTaggedSizedBarcodeConfig(Guid.NewGuid(), DateTime.UtcNow, DateTime.UtcNow, 0, 1);
            config.StartTag = "<";
            config.EndTag = ">";
            config.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "01", Length = 4 });
            config.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "10", Length = 3 });
            config.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "210", Length = 2 });
            config.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "211", Length = 2 });
            return config;
        }

        [Fact]
        public void TaggedSizedBarcodeIsSplitByTagAndLengthInAnyOrder()
        {
            var config = SizedConfig();
            // Trace of "211CD1099901123421OAB" inside the angle brackets: "211" takes "CD", "10"
            // takes "999" and "01" takes "1234". That leaves "21OAB", which matches no tag because
            // the letter O is not "0". So "210" is never set and stays null, not "".
            config.ProcessBarcode("<211CD1099901123421OAB>");

            Assert.Equal("1234", config.Segments.Single(s => s.TagName == "01").Value);
            Assert.Equal("999", config.Segments.Single(s => s.TagName == "10").Value);
            Assert.Equal("CD", config.Segments.Single(s => s.TagName == "211").Value);
            Assert.Null(config.Segments.Single(s => s.TagName == "210").Value);
        }

        [Fact]
        public void TaggedSizedBarcodeStopsAtAnUnknownTag()
        {
            var config = SizedConfig();
            config.ProcessBarcode("<011234>");
            // resetValues clears "01" (set to "1234" by the first call). The unknown tag "99" at
            // the start stops the split, so "10999" after it is never read, and every segment ends
            // up "". A segment that was never set but was reset is "", unlike the null in the test
            // above.
            config.ProcessBarcode("<99XY10999>", resetValues: true);

            Assert.All(config.Segments, s => Assert.Equal("", s.Value));
            // No tag starts "99XY", so no next segment is found.
            Assert.Null(config.GetNextSegment("99XY"));
        }

        [Fact]
        public void BarcodeConfigsWithoutStartOrEndTagStillSplitTheBarcode()
        {
            var tagged = TaggedConfig();
            tagged.StartTag = null;
            tagged.EndTag = null;
            tagged.ProcessBarcode("0104012345");
            Assert.Equal("04012345", tagged.Segments.Single(s => s.TagName == "01").Value);

            var sized = SizedConfig();
            sized.StartTag = null;
            sized.EndTag = "";
            // Trace of "01123410999": "01" takes four characters, "1234", and "10" takes three,
            // "999". A null start tag and an empty end tag both work.
            sized.ProcessBarcode("01123410999");
            Assert.Equal(("1234", "999"), (sized.Segments.Single(s => s.TagName == "01").Value, sized.Segments.Single(s => s.TagName == "10").Value));
        }

        [Fact]
        public void SequenceTypesNameEachRecordTypeWithItsDefaults()
        {
            var product = SequenceTypeEntry.SequenceTypes.Single(e => e.Name == "SolleRio.DataModel.Product");
            Assert.Equal(("Product", "P", "0000", 0), (product.Description, product.Prefix_Default, product.Mask_Default, product.SequenceMode_Default));
            Assert.Equal("Product", product.ToString());

            var salesLine = (SequenceTypeEntry)DataSourceTypeEntry.DataSourceTypes.Single(e => e.Name == typeof(SalesLine).FullName);
            Assert.Equal(("Sales line", "SL", "00000"), (salesLine.Description, salesLine.Prefix_Default, salesLine.Mask_Default));
            // DataSourceTypes is the very same array object as SequenceTypes, so a lookup in
            // either finds the same entries.
            Assert.Same(SequenceTypeEntry.SequenceTypes, DataSourceTypeEntry.DataSourceTypes);
            Assert.Equal(SequenceTypeEntry.SequenceTypes.Length, SequenceTypeEntry.SequenceTypes.Select(e => e.Name).Distinct().Count());
            // Each entry's Name must be the full name of a type in the model's own assembly.
            Assert.All(SequenceTypeEntry.SequenceTypes, e => Assert.NotNull(typeof(SequenceTypeEntry).Assembly.GetType(e.Name)));
            // The array's element type at run time is SequenceTypeEntry, not the base type.
            // Storing a plain DataSourceTypeEntry in it therefore throws
            // ArrayTypeMismatchException under array covariance.
            Assert.Throws<ArrayTypeMismatchException>(() => DataSourceTypeEntry.DataSourceTypes[0] = new DataSourceTypeEntry("x", "y"));
            Assert.Equal("System.Guid", DataSourceTypeEntry.DataSourceTypes_Primitive[4].Name);
        }

        [Fact]
        public void FactoriesSetTheGivenValuesAndStartCollectionsEmpty()
        {
            var id = Guid.NewGuid();
            var created = new DateTime(2024, 1, 2);
            var updated = new DateTime(2024, 3, 4);

            var product = SimpleProduct.CreateSimpleProduct(id, true, 2, false, created, updated, 5, 6L, true);
            // Comparing tuples checks every factory argument in one assertion, in the order the
            // factory takes them.
            Assert.Equal((id, true, 2, false, created, updated, 5, 6L, true),
                (product.Id, product.Active, product.ItemTypeEnum, product.Blocked, product.Created, product.LastUpdated, product.Index, product.SequenceNumber, product.IsAbstract));
            Assert.Empty(product.Variants);
            Assert.Empty(product.Colors);

            var bundle = BundledProduct.CreateBundledProduct(id, false, 1, true, created, updated, 7, 8L);
            Assert.Equal((false, 1, true, 7, 8L), (bundle.Active, bundle.ItemTypeEnum, bundle.Blocked, bundle.Index, bundle.SequenceNumber));
            Assert.Empty(bundle.Products);

            Asset[] assets =
            {
                BoxAsset.CreateBoxAsset(id, 9, created, updated, 1, 2L, 2024, true),
                Equipment.CreateEquipment(id, 9, created, updated, 1, 2L, 2024, true),
                Facility.CreateFacility(id, 9, created, updated, 1, 2L, 2024, true),
                Tool.CreateTool(id, 9, created, updated, 1, 2L, 2024, true),
            };
            // All four asset kinds take the same factory arguments and must keep them in the same
            // properties.
            Assert.All(assets, a => Assert.Equal((id, 9, created, updated, 1, 2L, 2024, true),
                (a.Id, a.ResourceColor, a.Created, a.LastUpdated, a.Index, a.SequenceNumber, a.Year, a.Blocked)));
            Assert.Empty(((BoxAsset)assets[0]).Boxes);

            var reference = ImageReference.CreateImageReference(id, 3, created, updated, 4, 5L);
            Assert.Equal((id, 3, created, updated, 4, 5L), (reference.Id, reference.Position, reference.Created, reference.LastUpdated, reference.Index, reference.SequenceNumber));
            Assert.Null(reference.Image);

            var changed = new System.Collections.Generic.List<string>();
            // One event is expected per assignment, in the order the assignments happen.
            // IsAbstract was set to true by the factory, so setting it to false is a real change.
            product.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            product.IsAbstract = false;
            product.Name = "renamed";
            Assert.Equal(new[] { "IsAbstract", "Name" }, changed);
        }
    }
}
