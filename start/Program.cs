// The start: the host's part. It runs the registration server stand-in on this machine, launches the app on the
// Android stand-in and hands it the host events read from standard input, one a line (see README).
using System;
using Skeleton.Mobile.ValtaRix.Droid;
using StandIn;

using (RegistrationServer.Start("http://localhost:5080"))
{
    Host.Run(typeof(MainActivity).Assembly, Console.In);
}
