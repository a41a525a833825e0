using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Composition;
using System.Composition.Hosting;
using System.Linq;
using Fenritor.Common.Open;
using Fenritor.Common.Open.AttributeExt;
using Fenritor.Common.Open.Extensions;
using Xunit;

public class ExtensionsTests
{
    [Parameter("shop", false)]
    public class ShopSettings : ISystemParameter
    {
        [Description("Shop name")]
        public string Title { get; set; } = "Corner";

        [InputType(EInputType.Password), ReadOnly(true)]
        public string Secret { get; set; } = "x";

        [IsShow(false)]
        public int Hidden { get; set; }
    }

    public class Base<T> { }
    public class Derived : Base<int> { }

    public class SettingsMetadata
    {
        public string Key { get; set; }
        public bool ShowInSystem { get; set; }
    }

    [Fact]
    public void Type_helpers()
    {
        Assert.True(typeof(decimal).IsNumeric());
        Assert.False(typeof(int?).IsNumeric());

        var title = typeof(ShopSettings).GetProperty("Title");
        Assert.Equal("Shop name", title.ToDescription());
        Assert.Equal("Shop name", new ShopSettings().ToDescription(s => s.Title));
        Assert.Null(typeof(ShopSettings).GetProperty("Secret").ToDescription());
        Assert.True(title.AttributeExists<DescriptionAttribute>(false));
        Assert.False(title.AttributeExists<IsShowAttribute>(false));

        var hidden = typeof(ShopSettings).GetProperty("Hidden");
        Assert.False(hidden.GetAttribute<IsShowAttribute>(false).Value);
        Assert.Single(hidden.GetAttributes<IsShowAttribute>(false));
        Assert.Empty(hidden.GetAttributes<DescriptionAttribute>(false));

        Assert.True(typeof(List<int>).IsAssignableToGenericType(typeof(IEnumerable<>)));
        Assert.True(typeof(Derived).IsAssignableToGenericType(typeof(Base<>)));
        Assert.False(typeof(List<int>).IsAssignableToGenericType(typeof(IEnumerable<int>)));
        Assert.False(typeof(string).IsAssignableToGenericType(typeof(Base<>)));
    }

    [Fact]
    public void Safe_string_and_bool_conversions()
    {
        Assert.Null(((object)null).ToSafeString());
        Assert.Equal("5", ((object)5).ToSafeString());
        Assert.True(((object)"TRUE").ToBool());
        Assert.False(((object)"1").ToBool());
        Assert.True("True".ToBool());
        Assert.False(((string)null).ToBool());
        Assert.True(2.ToBool());
        Assert.False(0.ToBool());
        Assert.False(((int?)null).ToBool());
        Assert.True(((int?)1).ToBool());
    }

    [Fact]
    public void Settings_list_every_property_with_description_input_type_and_read_only()
    {
        var items = new ShopSettings().GetSettings().ToList();
        var title = items.Single(i => i.Key == "Title");
        Assert.Equal("Shop name", title.Descript);
        Assert.Equal("Corner", title.Value);
        Assert.Equal(EInputType.Text, title.InputType);
        Assert.False(title.ReadOnly);

        var secret = items.Single(i => i.Key == "Secret");
        Assert.Equal("Secret", secret.Descript);
        Assert.Equal(EInputType.Password, secret.InputType);
        Assert.True(secret.ReadOnly);
    }

    [Fact]
    public void Parameter_exports_the_class_with_its_key_and_show_flag()
    {
        var container = new ContainerConfiguration().WithPart<ShopSettings>().CreateContainer();
        var export = container.GetExport<Lazy<ISystemParameter, SettingsMetadata>>();
        Assert.IsType<ShopSettings>(export.Value);
        Assert.Equal("shop", export.Metadata.Key);
        Assert.False(export.Metadata.ShowInSystem);
        Assert.True(new ParameterAttribute("other").ShowInSystem);
    }

    [Fact]
    public void Paging_starts_at_page_one_with_ten_rows()
    {
        var paging = "{}".ToEntity<Paging>();
        Assert.Equal(1, paging.Page);
        Assert.Equal(10, paging.Limit);
    }
}
