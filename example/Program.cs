// The example host: `dotnet run --project example`, then one command a line on standard input.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Boot(Console.Out);
            Host.Run(Console.In);
        }
    }
}
