using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Composition.Hosting;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Fenritor.Common.Open;
using Fenritor.Common.Open.Extensions;
using Fenritor.Common.Open.HardWare;

namespace Example
{
    public class User
    {
        public int Id { get; set; }
        [DataMember(Name = "user_name")]
        public string Name { get; set; }
    }

    [Parameter("shop")]
    public class ShopSettings : ISystemParameter
    {
        [Description("Shop name")]
        public string Title { get; set; } = "Corner";
        [InputType(EInputType.Password), ReadOnly(true)]
        public string Secret { get; set; } = "x";
    }

    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("GUID: " + Functions.CreateGUID() + "  " + Functions.NewGuid());
            for (int state = 1; state <= 8; state++)
                Console.WriteLine($"Random {state}: " + Functions.CreateRandom(6, state));
            Console.WriteLine("RandomStr: " + Functions.RandomStr("abc", 5) + "  check code: " + Functions.CreateChekCodeString(4));

            string now = Functions.Time();
            Console.WriteLine($"Time {now}, TimeOut(5 min) {Functions.TimeOut(now, 5)}, stamp {new DateTime(2024, 5, 1).GetTimeStamp()}, " +
                $"TimeLong {Functions.TimeLong(DateTime.Now)}, Date {Functions.Date(3600)}, {Functions.ConvertStringToDateTime(0)}");

            var query = new Dictionary<string, string> { { "q", "a b&c" }, { "n", "1" } };
            string encoded = query.GetQueryString(Encoding.UTF8, 1);
            Console.WriteLine("Query: " + encoded + "  decoded: " + Functions.GetQueryList(encoded).GetQueryString(Encoding.UTF8, 0));

            Functions.WriteLine("Coloured line", ConsoleColor.Green);

            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("user_name", typeof(string));
            table.Rows.Add(1, "ana");
            table.Rows.Add(2, "bo");
            var users = table.DataTableToList<User>();
            Console.WriteLine("Models: " + users.ToJson() + "  columns: " + Functions.GetMSSqlColoumns(new User()));
            Console.WriteLine("JSON back: " + users.ToJsonString().ToEntity<List<User>>()[1].Name);

            FileLog.Logger("example entry", false);
            Thread.Sleep(1500);

            Console.WriteLine("IPs: " + NetAdapter.GetServerIps() + "  host: " + NetAdapter.GetAddsIp());

            Console.WriteLine($"Types: {typeof(int).IsNumeric()} {typeof(List<int>).IsAssignableToGenericType(typeof(IList<>))} " +
                $"{typeof(ShopSettings).GetProperty("Title").ToDescription()} {new ShopSettings().ToDescription(s => s.Title)} " +
                $"{typeof(ShopSettings).AttributeExists<ParameterAttribute>(false)} {typeof(ShopSettings).GetAttributes<ParameterAttribute>(false).Length} " +
                $"{((object)null).ToSafeString() == null} {"TRUE".ToBool()} {1.ToBool()} {((int?)null).ToBool()}");

            var container = new ContainerConfiguration().WithPart<ShopSettings>().CreateContainer();
            foreach (var parameter in container.GetExports<ISystemParameter>())
                foreach (var item in parameter.GetSettings())
                    Console.WriteLine($"Setting {item.Key} = {item.Value} ({item.Descript}, {item.InputType}, read-only {item.ReadOnly})");

            Console.WriteLine("Paging: " + new Paging().ToJson());
        }
    }
}
