/*
 * Treats each command-line argument that names an existing file as a project, loads it and runs
 * it, all between opening and closing one log session.
 */
using System;
using System.IO;

namespace fscrambler
{
    class Program
    {
        static void Main(string[] args)
        {
            common3.C3Settings.log.Begin("rfscr.log", "Right File Scrambler");
            Console.WriteLine("Right File Scrambler command line utility ({0})", common3.C3Settings.log.asmb.Version);

            foreach (string arg in args)
            {
                if (File.Exists(arg))
                {
                    FSCRproject prj = new FSCRproject();
                    // A project runs only when Load gives back a non-empty result; otherwise it is
                    // skipped without a message.
                    if (prj.Load(arg).Length > 0)
                    {
                        Console.WriteLine("Project to execute: '{0}'...", arg);
                        prj.Run(null);
                    }
                }
            }

            // Ends the log session that was begun before the loop.
            common3.C3Settings.log.End();
        }
    }
}
