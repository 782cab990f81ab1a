/*
 * Console entry point that starts a log, then treats each command-line argument naming an existing
 * file as a project to load and run, closing the log after all arguments.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;

using System.Xml.Serialization;
using common3;

namespace fgenerator
{
 internal class Program
 {
  static void Main(string[] args)
  {
    C3Settings.log.Begin("rfg.log","Right File Generator");
    
    Console.WriteLine("Right File Generator command line utility ({0})",C3Settings.log.asmb.Version);
    
    foreach(string a in args)
    {
     // Arguments that name no existing file are skipped without any message.
     if(File.Exists(a))
     {
      FF_PROJECT prj=new FF_PROJECT();
      // Only runs the project when Load returns a non-empty result.
      if(prj.Load(a).Length>0)
      {
       Console.WriteLine("Project to execute: '{0}'...",a);
       prj.Run(null);
      }
     }
    }
    C3Settings.log.End();
  }
 }
}
