// Stand-in for CableSelection.exe, another program of the suite and not part of this project.
// ConverterSizePlus starts it from its own folder with /l=<language>. This stand-in only accepts
// that switch, says which language it was given and exits; it selects no cable.
using System;

namespace CableSelection
{
    public class Program
    {
        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("/l="))
                {
                    Console.WriteLine("CableSelection stand-in, language " + arg.Substring(3));
                }
            }
        }
    }
}
