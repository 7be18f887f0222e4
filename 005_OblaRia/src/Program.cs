/*
 * Process entry point: hands a single OblaRia instance to the service control manager.
 */
using System.ServiceProcess;

namespace OblaRia
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[]
            {
                new OblaRia()
            });
        }
    }
}
