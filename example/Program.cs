/*
 * Starts the host, then runs each input line, echoing piped non-comment lines after "> ".
 */
using System;

Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected && line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) Console.WriteLine("> " + line);
    Host.Run(line);
}
