/*
 * Exercises the library's JSON extension methods and its network helpers: object to text with a
 * fixed date format and back, the local address list, and the private static cache behind
 * GetServerIps, which the last test plants values in by reflection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using Fenritor.Common.Open;
using Fenritor.Common.Open.HardWare;
using Xunit;

public class JsonAndNetworkTests
{
    public class Order
    {
        public string Name { get; set; }
        public DateTime When { get; set; }
    }

    [Fact]
    public void Json_round_trip_with_the_date_format()
    {
        var order = new Order { Name = "tea", When = new DateTime(2024, 5, 1, 14, 30, 5) };
        string json = order.ToJson();
        // Compact text with no spaces, and the date written year first with a 24-hour time.
        Assert.Equal("{\"Name\":\"tea\",\"When\":\"2024-05-01 14:30:05\"}", json);
        Assert.Equal("{\"When\":\"01/05/2024\"}", new { When = order.When }.ToJson(dateType: "dd/MM/yyyy"));
        Assert.Contains(Environment.NewLine, order.ToJsonString());
        Assert.Equal(order.When, json.ToEntity<Order>().When);
        // A null object yields an empty string, and null text yields a null entity.
        Assert.Equal(string.Empty, ((Order)null).ToJson());
        Assert.Null(((string)null).ToEntity<Order>());
    }

    [Fact]
    public void Network_addresses_are_listed_without_loopback()
    {
        Assert.True(IPAddress.TryParse(NetAdapter.GetAddsIp(), out _));
        string ips = NetAdapter.GetServerIps(false);
        // RemoveEmptyEntries means an empty result gives no entries, so a machine with no address
        // still passes this loop.
        foreach (var ip in ips.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            Assert.True(IPAddress.TryParse(ip, out _));
            Assert.NotEqual("127.0.0.1", ip);
        }
    }

    [Fact]
    public void Server_ips_are_cached_once_filled_and_rebuilt_when_empty_or_not_cacheable()
    {
        var cache = typeof(NetAdapter).GetField("serverIp", BindingFlags.NonPublic | BindingFlags.Static);
        // A planted non-empty value is expected to come back from the cacheable call untouched,
        // while passing false rebuilds the list.
        cache.SetValue(null, "cached");
        Assert.Equal("cached", NetAdapter.GetServerIps());
        string fresh = NetAdapter.GetServerIps(false);
        Assert.NotEqual("cached", fresh);

        // An empty cache counts as unfilled, so the next cacheable call is expected to rebuild it
        // and match the uncached list.
        cache.SetValue(null, "");
        Assert.Equal(fresh, NetAdapter.GetServerIps());
        Assert.True("".IsDBNull());
        Assert.True(DBNull.Value.IsDBNull());
        Assert.False("x".IsDBNull());
    }
}
