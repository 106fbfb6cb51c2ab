// Stand-in for the installer that OBREVO's update downloads (obrevo/setup.exe): it installs nothing and
// appends one line with the arguments it got to setup.log in the user's home.
using System;
using System.IO;

class Setup
{
    static void Main(string[] args)
    {
        var log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "setup.log");
        File.AppendAllText(log, "setup " + string.Join(" ", args) + Environment.NewLine);
    }
}
