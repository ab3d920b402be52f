using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Security;
using Prisarex.Extensions.V2;

namespace Prisarex.Libraries.Tests;

public class ExtensionsTests
{
    public enum Colour
    {
        [Description("Light red")] Pink,
        Blue
    }

    public class Item
    {
        public int Value { get; set; }
        public bool Flag { get; set; }
        public List<int> Numbers { get; set; } = new();
    }

    private class Box
    {
        public string? Name { get; set; }
        public List<Item>? Items { get; set; }
        public int[]? Counts { get; set; }
        public Item? Inner { get; set; }
    }

    private class DerivedCollection : ObservableCollection<int>;

    [Fact]
    public async Task Apply_VisitsEveryItemOfASnapshot_SoTheActionMayChangeTheSource()
    {
        var list = new List<int> { 1, 2 };
        var visited = new List<int>();

        list.Apply(x => list.Add(x * 10));
        await list.ApplyAsync(x => { visited.Add(x); return Task.CompletedTask; });

        Assert.Equal(new[] { 1, 2, 10, 20 }, visited);
    }

    [Fact]
    public void AddAndRemoveRange_IgnoreMissingItems_AndRemoveOneMatchPerEntry()
    {
        var list = new List<int> { 1, 1, 2 };

        list.AddRange(new[] { 3 });
        list.RemoveRange(new[] { 1, 9 });

        Assert.Equal(new[] { 1, 2, 3 }, list);
    }

    [Theory]
    [InlineData(new[] { 1, 1, 2 }, new[] { 2, 1 }, false)]
    [InlineData(new[] { 1 }, new[] { 2 }, true)]
    [InlineData(null, new[] { 1 }, false)]
    public void CompareTo_TellsWhetherTheSetsDiffer(int[]? source, int[]? target, bool expected)
    {
        Assert.Equal(expected, source.CompareTo(target));
    }

    [Theory]
    [InlineData(false, new[] { 1, 3, 4 })]
    [InlineData(true, new[] { 3, 4, 1 })]
    public void SynchCollection_MakesTheSourceMatch_AndSortsOnRequest(bool canSort, int[] expected)
    {
        var source = new ObservableCollection<int> { 1, 2, 3 };

        source.SynchCollection(new List<int> { 3, 4, 1 }, canSort);
        source.SynchCollection((IList<int>?)null);
        source.SynchCollection((IList<int>?)null, true);
        source.SynchCollection(new List<int> { 3, 3, 4, 1 }, canSort);

        Assert.Equal(expected, source);
    }

    [Fact]
    public async Task SynchCollectionAsync_DoesTheSameOffTheCallersThread()
    {
        ICollection<int> source = new List<int> { 1, 2 };

        await source.SynchCollectionAsync(new[] { 2, 5 });

        Assert.Equal(new[] { 2, 5 }, source);
    }

    [Fact]
    public void PopulateFrom_AnArray_TakesOnlyItemsOfTheElementType()
    {
        var filled = new List<int>().PopulateFrom(new object?[] { 1, "a", null, 2 });

        Assert.Equal(new[] { 1, 2 }, filled);
    }

    [Theory]
    [InlineData(typeof(List<int>), typeof(int))]
    [InlineData(typeof(int[]), null)]
    [InlineData(typeof(ArrayList), null)]
    public void GetEnumeratedType_OnANonGenericEnumerable_GivesTheFirstGenericArgument(Type type, Type? expected)
    {
        var enumerable = (IEnumerable)Activator.CreateInstance(type, type.IsArray ? new object[] { 0 } : null)!;

        Assert.Equal(expected, enumerable.GetEnumeratedType());
    }

    [Fact]
    public void IsNullOrEmpty_CountsNullAndTheDefaultAsEmpty()
    {
        Assert.True(((DateTime?)null).IsNullOrEmpty());
        Assert.True(((DateTime?)DateTime.MinValue).IsNullOrEmpty());
        Assert.False(((DateTime?)DateTime.Now).IsNullOrEmpty());
        Assert.True(((Guid?)null).AssignValueIfNull().Equals(Guid.Empty));
        Assert.True(((Guid?)Guid.Empty).IsNullOrEmpty());
        Assert.False(((Guid?)Guid.NewGuid()).IsNullOrEmpty());
    }

    [Theory]
    [InlineData(Colour.Pink, "Light red")]
    [InlineData(Colour.Blue, "Blue")]
    [InlineData((Colour)7, "7")]
    public void ToDescription_GivesTheDescriptionOrElseTheName(Colour colour, string expected)
    {
        Assert.Equal(expected, colour.ToDescription());
    }

    [Theory]
    [InlineData("Light red", Colour.Pink)]
    [InlineData("Blue", Colour.Blue)]
    [InlineData("Nothing", Colour.Pink)]
    public void GetEnumFromDescription_MatchesDescriptionOrName_ElseDefault(string text, Colour expected)
    {
        Assert.Equal(expected, EnumExtensions.GetEnumFromDescription<Colour>(text));
    }

    [Theory]
    [InlineData("Blue", Colour.Blue)]
    [InlineData("blue", Colour.Pink)]
    public void ToEnum_MatchesTheExactName_ElseDefault(string text, Colour expected)
    {
        Assert.Equal(expected, text.ToEnum<Colour>());
    }

    [Fact]
    public void EnumConversions_RefuseATypeThatIsNoEnum()
    {
        Assert.Throws<ArgumentException>(() => "1".ToEnum<int>());
        Assert.Throws<ArgumentException>(() => EnumExtensions.GetEnumFromDescription<int>("1"));
    }

    [Fact]
    public void RemoveAll_DetachesEveryHandler()
    {
        EventHandler? handler = (_, _) => { };
        handler += (_, _) => { };
        PropertyChangedEventHandler? changed = (_, _) => { };

        EventHandlerExtensions.RemoveAll(ref handler);
        EventHandlerExtensions.RemoveAll(ref changed);

        Assert.Null(handler);
        Assert.Null(changed);
    }

    public static TheoryData<LambdaExpression, string> NameCases => new()
    {
        { (Expression<Func<Item, List<int>>>)(x => x.Numbers), "Numbers" },
        { (Expression<Func<Item, object>>)(x => x.Value), "Value" },
        { (Expression<Func<Item, bool>>)(x => x.Numbers.Contains(x.Value)), "Numbers" },
        { (Expression<Func<Item, bool>>)(x => x.Value > 0 && x.Flag), "Flag" },
        { (Expression<Func<Item, object>>)(x => -x.Value), "" }
    };

    [Theory]
    [MemberData(nameof(NameCases))]
    public void GetPropertyName_NamesTheMemberAnExpressionReads(LambdaExpression expression, string expected)
    {
        Assert.Equal(expected, expression.Body.GetPropertyName());
    }

    [Fact]
    public void GetPropertyNames_NamesEveryComparedMemberOnce()
    {
        Expression<Func<Item, bool>> both = x => x.Value == 1 && x.Flag == true;
        Expression<Func<Item, bool>> single = x => x.Value == 1;
        Expression<Func<Item, bool>> plain = x => x.Flag;

        Assert.Equal(new[] { "Flag", "Value" }, both.GetPropertyNames());
        Assert.Equal(new[] { "Value" }, single.GetPropertyNames());
        Assert.Equal(new[] { "Flag" }, plain.GetPropertyNames());
    }

    [Fact]
    public void MapProperties_CopiesValues_AndCollectionsIntoNewInstances()
    {
        var source = new Box { Name = "crate", Items = new List<Item> { new() { Value = 4 } }, Counts = [5, 5], Inner = new() { Value = 6 } };
        var destination = new Box();

        source.MapProperties(destination);

        Assert.Equal("crate", destination.Name);
        Assert.NotSame(source.Items, destination.Items);
        Assert.NotSame(source.Items[0], destination.Items![0]);
        Assert.Equal(4, destination.Items[0].Value);
        Assert.Equal(new[] { 5, 5 }, destination.Counts);
        Assert.NotSame(source.Inner, destination.Inner);
        Assert.Equal(6, destination.Inner!.Value);
    }

    [Fact]
    public void StringExtensions_ReshapeText()
    {
        var secure = new SecureString();
        "pw".ToList().ForEach(secure.AppendChar);

        Assert.Equal("ab", "a\r\nb".RemoveLineBreaks());
        Assert.Equal("", ((string)null!).RemoveLineBreaks());
        Assert.Equal("a b ", "a  b".RemoveExcessSpaces());
        Assert.Equal(@"\\srv\C$\data", "srv".ConvertDirectoryToRemotePath(@"C:\data"));
        Assert.Equal("Hello world. Next one", "hello WORLD. next one".ToSentenceCase());
        Assert.Equal("Hello World NASA", "hello world NASA".ToTitleCase());
        Assert.Equal("pw", StringExtensions.SecureStringToString(secure));
    }

    [Fact]
    public void GetPropertyExtended_AlsoSearchesInheritedInterfaces()
    {
        Assert.NotNull(typeof(IList<int>).GetPropertyExtended("Count"));
        Assert.Null(typeof(IList<int>).GetPropertyExtended("Nope"));
    }

    [Theory]
    [InlineData(typeof(List<int>), typeof(IEnumerable), true)]
    [InlineData(typeof(List<int>), typeof(object), false)]
    [InlineData(typeof(List<int>), typeof(IEnumerable<int>), true)]
    [InlineData(typeof(int), typeof(IDisposable), false)]
    public void InheritsFrom_CountsInterfacesOnly(Type type, Type target, bool expected)
    {
        Assert.Equal(expected, type.InheritsFrom(target));
    }

    [Theory]
    [InlineData(typeof(ObservableCollection<int>), true)]
    [InlineData(typeof(DerivedCollection), false)]
    [InlineData(typeof(List<int>), false)]
    public void IsObservableCollection_MatchesOnlyAClosedObservableCollection(Type type, bool expected)
    {
        Assert.Equal(expected, Activator.CreateInstance(type).IsObservableCollection());
        Assert.False(((object?)null).IsObservableCollection());
    }
}
