using System;
using System.IO;
using JaltaNex.Action;
using Xunit;

// Validators are created as ActionFactory creates them: by type name from ActionLib.dll.
public class ValidatorTests
{
    static IValidatable Create(string type)
    {
        string dir = Path.GetDirectoryName(new Uri(typeof(ValidatorTests).Assembly.CodeBase).LocalPath);
        return (IValidatable)Activator.CreateInstanceFrom(Path.Combine(dir, "ActionLib.dll"), type).Unwrap();
    }

    [Fact]
    public void NumericAcceptsDigitsOnly()
    {
        var v = Create("ActionLib.Validators.NumericValidator");
        Assert.True(v.validate("0042"));
        Assert.False(v.validate(""));
        Assert.False(v.validate("12a"));
        Assert.False(v.validate("-1"));
    }

    [Fact]
    public void IpNeedsFourValidParts()
    {
        var v = Create("ActionLib.Validators.IPValidator");
        Assert.True(v.validate("192.168.1.10"));
        Assert.False(v.validate("192.168.1"));
        Assert.False(v.validate("192.168.1.300"));
        Assert.False(v.validate(null));
    }

    [Fact]
    public void DateIsYearMonthDay()
    {
        var v = Create("ActionLib.Validators.DateValidator");
        Assert.True(v.validate("20240229"));
        Assert.False(v.validate("20230229"));
        Assert.False(v.validate("2024022"));
    }
}
