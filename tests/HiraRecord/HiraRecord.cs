using System;
using System.Linq;
using wellaRia.Repositories;
using wellaRia.Services;

namespace wellaRia.Tests
{
    /// <summary>
    /// HiraRecord.exe ini jrauto ymd: prints the visit's record as JSON.
    /// </summary>
    static class HiraRecord
    {
        static void Main(string[] args)
        {
            Program.LoadSetup(args[0]);
            var creator = new DtoCreator(new JrRepository("01").GetListByYmd(args[2]).Single(jr => jr.Auto == long.Parse(args[1])));
            creator.SetKHealthMainModel(true).Wait();
            Console.WriteLine(creator.KHealthMain.ToJson());
        }
    }
}
