using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Prisarex.Extensions.MVVM.V2.Commands;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Helpers;
using Prisarex.Extensions.MVVM.V2.Models;

namespace Prisarex.Libraries.Tests;

public class MvvmTests
{
    private class Person : ValidationModelBase
    {
        private string? _name;

        [Required]
        public string? Name { get => _name; set => NotifyOfChange(value, ref _name); }

        public ObservableCollection<Person> Friends { get; } = new();
    }

    [Fact]
    public void SettingAProperty_RaisesPropertyChangedWithTheNewValueInPlace()
    {
        var person = new Person();
        var seen = new List<string>();
        person.PropertyChanged += (_, e) => seen.Add($"{e.PropertyName}={person.Name}");

        person.Name = "Ada";

        Assert.Equal(new[] { "Name=Ada" }, seen);
    }

    [Theory]
    [InlineData("a", "a", 0)]
    [InlineData("a", "b", 1)]
    [InlineData(null, null, 1)]
    public void NotifyOfChange_SkipsOnlyAnEqualNonNullValue(string? from, string? to, int expected)
    {
        var person = new Person { Name = from };
        var raised = 0;
        person.PropertyChanged += (_, _) => raised++;

        person.Name = to;

        Assert.Equal(expected, raised);
    }

    [Theory]
    [InlineData("Name", 1)]
    [InlineData("NoSuchProperty", 0)]
    public void UpdateProperty_RaisesOnlyForAPropertyOfTheType(string name, int expected)
    {
        var person = new Person();
        var raised = 0;
        person.PropertyChanged += (_, _) => raised++;

        person.UpdateProperty(name);

        Assert.Equal(expected, raised);
    }

    [Fact]
    public void Subscribe_CallsBackWithTheNewValueUntilCleared()
    {
        var person = new Person();
        var seen = new List<string?>();
        person.Subscribe(x => x.Name, value => seen.Add(value));

        person.Name = "Ada";
        person.ClearSubscriptions(x => x.Name);
        person.Name = "Bob";

        Assert.Equal(new[] { "Ada" }, seen);
    }

    [Theory]
    [InlineData("Name", new[] { "b" })]
    [InlineData("", new string[0])]
    public void ClearSubscriptions_FiltersByOwnerOnlyTogetherWithAName(string name, string[] expected)
    {
        var person = new Person();
        var seen = new List<string>();
        var owner = Guid.NewGuid();
        person.Subscribe("Name", _ => seen.Add("a"), owner);
        person.Subscribe("Name", _ => seen.Add("b"), Guid.NewGuid());

        person.ClearSubscriptions(name, owner);
        person.Name = "Ada";

        Assert.Equal(expected, seen);
    }

    [Fact]
    public void Subscribe_ToACollection_HearsAddedItemsAndTheirChanges()
    {
        var person = new Person();
        var calls = 0;
        person.Subscribe("Friends", _ => calls++);
        var friend = new Person();

        person.Friends.Add(friend);
        friend.Name = "Bob";

        Assert.Equal(2, calls);

        // A second subscription hooks the collection once, and clearing unhooks it.
        var raised = 0;
        person.PropertyChanged += (_, e) => raised += e.PropertyName == "Friends" ? 1 : 0;
        person.Subscribe("Friends", _ => { });
        person.Friends.Add(new Person());
        Assert.Equal(1, raised);
        person.ClearSubscriptions();
        person.Friends.Add(new Person());
        Assert.Equal(1, raised);
    }

    [Fact]
    public void UnknownPropertyNames_AreRefused()
    {
        var person = new Person();

        Assert.Throws<Exception>(() => person.Subscribe("Nope", _ => { }));
        Assert.Throws<Exception>(() => person.AddValidation("Nope"));
    }

    [Fact]
    public void ValidateAll_ListsAFailingPropertyUnderItsFriendlyName_AndClearsItWhenFixed()
    {
        var person = new Person();
        person.AddValidation("Name", "Full name");
        person.AddValidation("Name", "Ignored second name");

        person.ValidateAll();
        var error = Assert.Single(person.ValidationExceptionItems);
        Assert.Equal(("Full name", "Name"), (error.Name, error.PropertyName));
        Assert.True(person.HasValidationErrors);

        person.Name = "Ada";
        person.ValidateAll();
        Assert.Empty(person.ValidationExceptionItems);
        Assert.False(person.HasValidationErrors);
    }

    [Fact]
    public void RemoveValidation_DropsThePropertysErrorsAndStopsChecking()
    {
        var person = new Person();
        person.AddValidation("Name", "Full name");
        person.ValidateAll();

        person.RemoveValidation("Name");
        person.ValidateAll();

        Assert.Empty(person.ValidationExceptionItems);
        Assert.False(person.HasValidationErrors);

        person.AddValidation("Name");
        person.ValidateAll();
        person.ClearValidation();
        Assert.False(person.HasValidationErrors);
    }

    [Theory]
    [InlineData(48, false, true)]
    [InlineData(105, false, true)]
    [InlineData(110, false, false)]
    [InlineData(110, true, true)]
    [InlineData(65, true, false)]
    public void IsKeyNumericOnly_AcceptsDigitKeysAndDecimalKeysWhenAllowed(int key, bool decimals, bool expected)
    {
        Assert.Equal(expected, ValidationHelper.IsKeyNumericOnly(key, decimals));
    }

    [Theory]
    [InlineData("123", false, true)]
    [InlineData("1.5", false, false)]
    [InlineData("1.5", true, true)]
    [InlineData("-5", true, false)]
    [InlineData("", true, false)]
    public void IsTextNumericOnly_AcceptsDigitsAndDotsWhenAllowed(string text, bool decimals, bool expected)
    {
        Assert.Equal(expected, ValidationHelper.IsTextNumericOnly(text, decimals));
    }

    [Fact]
    public void RelayCommand_RunsItsActionAndAsksItsEvaluator()
    {
        var ran = 0;
        var allowed = false;
        var command = new RelayCommand(() => ran++, () => allowed);
        var raised = 0;
        command.CanExecuteChanged += (_, _) => raised++;

        Assert.False(command.CanExecute(null));
        allowed = true;
        command.RaiseCanExecuteChanged();
        Assert.True(command.CanExecute(null));
        command.Execute(null);

        Assert.Equal((1, 1), (ran, raised));
    }

    [Fact]
    public void RelayCommandOfT_HandsItsParameterOn_AndRefusesAnotherType()
    {
        string? received = null;
        var command = new RelayCommand<string>(s => received = s, s => s == "ok");

        Assert.True(command.CanExecute("ok"));
        Assert.False(command.CanExecute("no"));
        command.Execute("ok");

        Assert.Equal("ok", received);
        Assert.Throws<InvalidCastException>(() => command.CanExecute(5));
    }

    [Fact]
    public async Task RelayCommandAsync_IsDisabledWhileItsTaskRuns()
    {
        var work = new TaskCompletionSource();
        var command = new RelayCommandAsync(() => work.Task);
        var states = new List<bool>();
        command.CanExecuteChanged += (_, _) => states.Add(command.CanExecute(null));

        command.Execute(null);
        Assert.False(command.CanExecute(null));
        work.SetResult();
        for (var i = 0; i < 200 && !command.CanExecute(null); i++)
            await Task.Delay(10);

        Assert.Equal(new[] { false, true }, states);
    }

    [Fact]
    public void RelayCommandAsyncOfT_HandsItsParameterToActionAndEvaluator()
    {
        var received = 0;
        var command = new RelayCommandAsync<int>(n => { received = n; return Task.CompletedTask; }, n => n > 0);

        Assert.False(command.CanExecute(0));
        command.Execute(2);

        Assert.Equal(2, received);
    }
}
