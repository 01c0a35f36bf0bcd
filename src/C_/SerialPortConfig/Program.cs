/*
 * Lists the machine's serial port names, or opens one named port, prints every public property of
 * its SerialPort through reflection unless silent, and closes it. With no arguments it lists
 * ports; a leading "silent" suppresses printing and takes the port name from the second argument.
 * Any exception is reported by writing only its message.
 */
using System;
using System.IO.Ports;
using System.Reflection;

namespace SerialInit
{
    class Program
    {
        static void Main(string[] args)
        {

            try
            {
                if (args.Length == 0)
                {
                    //Get all comports and write them to the console
                    string[] ports = SerialPort.GetPortNames();
                    foreach (string port in ports)
                    {
                        Console.Write(port + Environment.NewLine);
                    }
                    

                } else
                {
                    SerialPort test;
                    bool silent = false;
                    string portName = "";
                    // With "silent" and no second argument, portName stays empty.
                    if (args[0] == "silent")
                    {
                        silent = true;
                        if (args.Length > 1)
                        {
                            portName = args[1];
                        }
                    } else
                    {
                        portName = args[0];
                    }

                    //Open the specified comport and, unless silent, print its information
                    test = new SerialPort(portName);
                    if (args[0] != "")
                    {
                        test.Open();
                        if (!silent)
                        {
                            PropertyInfo[] properties = test.GetType().GetProperties();
                            foreach (PropertyInfo property in properties)
                            {
                                // GetValue is called twice, once for the null test and once for
                                // the text, so a property whose value is null prints as NULL.
                                string state = String.Format("{0}: {1}", property.Name, (null != property.GetValue(test, null) ? property.GetValue(test, null).ToString() : "NULL"));
                                Console.Write(state + Environment.NewLine);

                            }
                        }

                        // Close is reached only when no earlier step threw.
                        test.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

        }
    }
}
