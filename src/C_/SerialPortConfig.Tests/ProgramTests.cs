/*
 * Tests a console program by loading its assembly by name, invoking its entry point with arguments
 * and capturing what it writes to the console. Each test gets a fresh pseudo-terminal from libc's
 * openpty: the program opens the slave end as its port, and the test reads the terminal settings
 * back through the master.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace SerialInit
{
    public class ProgramTests
    {
        [DllImport("libc")]
        static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);
        [DllImport("libc")]
        static extern int tcgetattr(int fd, uint[] termios);
        int master;
        string portName;

        public ProgramTests()
        {
            openpty(out master, out int slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            // The slave descriptor is reached through /proc/self/fd so the program can open it by
            // path like a device name.
            portName = "/proc/self/fd/" + slave;
        }

        static string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("SerialPortConfig").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        [Fact]
        public void NoArgumentsListsEachPortOnItsOwnLine()
        {
            string output = Run();
            Assert.Contains("/dev/ttyS0" + Environment.NewLine, output);
            // The output must be exactly each name from GetPortNames, in order, each followed by a
            // newline, with no other text.
            Assert.Equal(String.Concat(Array.ConvertAll(SerialPort.GetPortNames(), port => port + Environment.NewLine)), output);
        }

        [Fact]
        public void PortPrintsItsProperties()
        {
            Assert.Contains("BaudRate: 9600" + Environment.NewLine, Run(portName));
        }

        [Fact]
        public void SilentPortSetsItUpWithoutPrinting()
        {
            Assert.Equal("", Run("silent", portName));
            uint[] termios = new uint[15];
            tcgetattr(master, termios);
            // On Linux, word 3 of termios is c_lflag and bit 2 is ICANON, so silent setup must
            // leave the terminal in non-canonical mode.
            Assert.Equal(0u, termios[3] & 2);
        }

        [Fact]
        public void SilentWithoutPortPrintsTheError()
        {
            Assert.Equal("The PortName cannot be empty. (Parameter 'PortName')", Run("silent"));
        }
    }
}
