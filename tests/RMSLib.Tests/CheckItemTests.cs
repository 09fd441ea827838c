/*
 * Tests the validation of CheckItem, ChoiceCheckItem and NumericCheckItem, and the mandatory-item
 * checks of CheckItemGroup and ChecklistManager.VerifyChecklist. They also cover how
 * ValidationResult combines, finds and lists messages, and a Newtonsoft.Json round trip of a
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RMSLib.AppData;
using RMSLib.AppData.Checklist;
using Xunit;

namespace RMSLib.Tests
{
    public class CheckItemTests
    {
        /// <summary>
        /// Builds group "Cab" whose item n has Id "n" and label "Item n", so ids and labels line up
        /// in the error assertions.
        /// </summary>
        static CheckItemGroup GroupOfMandatoryItems(int count)
        {
            var group = new CheckItemGroup();
            group.Name = "Cab";
            for (int i = 1; i <= count; i++)
            {
                group.Items.Add(new CheckItem(i.ToString(), String.Format("Item {0}", i), true));
            }
            return group;
        }

        [Fact]
        public void CheckItem_MandatoryFailsUntilChecked()
        {
            var item = new CheckItem("1", "Brakes", true);
            // An unchecked mandatory item gives exactly one error quoting its label; the
            // two-argument constructor makes an optional item, which validates without being
            // checked.
            Assert.Equal("Please check \"Brakes\"", Assert.Single(item.Validate().Errors).ErrorMessage);
            item.IsChecked = true;
            Assert.True(item.Validate().AllGood);
            Assert.True(new CheckItem("2", "Radio").Validate().AllGood);
        }

        [Fact]
        public void ChoiceCheckItem_AnswerOrCustomTextSatisfiesIt()
        {
            var item = new ChoiceCheckItem("1", "Fuel", new List<Code> { new Code { Id = "0", Description = "Full" } });
            item.IsMandatory = true;
            int changes = 0;
            item.CheckStatusChanged += (s, e) => changes++;
            Assert.True(item.Validate().HasError);

            // Setting Answer marks the item checked and fires CheckStatusChanged exactly once.
            item.Answer = item.PredefinedChoices[0];
            Assert.True(item.IsChecked);
            Assert.Equal(1, changes);
            Assert.True(item.Validate().AllGood);

            var custom = new ChoiceCheckItem("2", "Tyres");
            custom.IsMandatory = true;
            // This item has no predefined choices; CustomText alone satisfies the mandatory check.
            custom.CustomText = "Spare used";
            Assert.True(custom.Validate().AllGood);
        }

        [Fact]
        public void NumericCheckItem_ChecksFormatSignAndInteger()
        {
            var item = new NumericCheckItem("1", "Odometer");
            item.Value = "abc";
            Assert.Equal("Invalid numeric format.", Assert.Single(item.Validate().Errors).ErrorMessage);
            // Each rule set narrows what passes: "-1" is fine until MustBePositive, and "1.5" is
            // positive but fails once MustBeInteger is set.
            item.Value = "-1";
            Assert.True(item.Validate().AllGood);
            item.MustBePositive = true;
            Assert.Equal("Please provide a positive number.", Assert.Single(item.Validate().Errors).ErrorMessage);
            item.Value = "1.5";
            Assert.True(item.Validate().AllGood);
            item.MustBeInteger = true;
            Assert.Equal("Invalid numeric format (must be an integer).", Assert.Single(item.Validate().Errors).ErrorMessage);
        }

        [Fact]
        public void VerifyMandatoryItems_ListsUncheckedMandatoryItems()
        {
            var group = GroupOfMandatoryItems(3);
            group.Items[1].IsChecked = true;
            group.Items.Add(new CheckItem("4", "Optional"));

            // Errors are keyed by item Id in FieldName with the label as message; checked item 2
            // and optional item 4 give none.
            var result = group.VerifyMandatoryItems(null);

            Assert.Equal(new[] { "1", "3" }, result.Errors.Select(e => e.FieldName));
            Assert.Equal("Item 3", result.FindByFieldName("3").ErrorMessage);
        }

        [Fact]
        public void VerifyChecklist_CutsTheListOfErrors()
        {
            // Ten mandatory items are unchecked, yet one error comes back whose text ends in "
            // ...\n" and stops before "Item 9".
            var result = ChecklistManager.VerifyChecklist(new List<CheckItemGroup> { GroupOfMandatoryItems(9), GroupOfMandatoryItems(1) });

            var error = Assert.Single(result.Errors);
            Assert.EndsWith(" ...\n", error.ErrorMessage);
            Assert.DoesNotContain("Item 9", error.ErrorMessage);
        }

        [Fact]
        public void ValidationResult_CombinesFindsAndListsMessages()
        {
            var a = new ValidationResult();
            a.Add(ValidationResultType.Error, "weight", "No weight");
            var b = new ValidationResult();
            b.Add(ValidationResultType.Warning, "rfid", "No tag");
            b.Add(ValidationResultType.Error, "arm", "No lift");

            // Combine gathers the entries of both results, so FindByFieldName finds "rfid" from b;
            // an unknown name gives null.
            var result = ValidationResult.Combine(a, b);

            Assert.Equal("No tag", result.FindByFieldName("rfid").ErrorMessage);
            Assert.Null(result.FindByFieldName("none"));
            // Each message gets a "* " prefix and Environment.NewLine after it, errors in the
            // order added; warnings are listed apart, and a result with none gives String.Empty.
            Assert.Equal(String.Format("* No weight{0}* No lift{0}", Environment.NewLine), result.GetAllErrorMessages());
            Assert.Equal(String.Format("* No tag{0}", Environment.NewLine), result.GetAllWarningMessages());
            Assert.Equal(String.Empty, a.GetAllWarningMessages());
            Assert.False(result.AllGood);
            // Adding a null entry throws rather than being stored.
            Assert.Throws<ArgumentNullException>(() => a.Add(null));
        }

        [Fact]
        public void CheckItemGroup_RoundTripsThroughJson()
        {
            var group = GroupOfMandatoryItems(2);
            group.Id = "7";
            group.WasteType = "Organic";
            group.Items[0].IsChecked = true;

            // Id, Name, WasteType, item labels, IsChecked and IsMandatory must all survive
            // serializing and deserializing.
            var copy = JsonConvert.DeserializeObject<CheckItemGroup>(JsonConvert.SerializeObject(group));

            Assert.Equal("7", copy.Id);
            Assert.Equal("Cab", copy.Name);
            Assert.Equal("Organic", copy.WasteType);
            Assert.Equal(new[] { "Item 1", "Item 2" }, copy.Items.ConvertAll(i => i.Label));
            Assert.True(copy.Items[0].IsChecked);
            Assert.True(copy.Items[1].IsMandatory);
        }
    }
}
