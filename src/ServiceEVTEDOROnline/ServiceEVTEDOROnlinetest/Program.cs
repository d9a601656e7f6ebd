namespace ServiceEVTEDOROnlinetest
{
    using System.ServiceProcess;

    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] services = new ServiceBase[] { new ServiceEVTEDOROnlinetest() };
            ServiceBase.Run(services);
        }
    }
}
