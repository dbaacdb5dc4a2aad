// The pseudo-terminal the USB stand-ins (stubs/SmartProgrammer; stubs/ProgrammerBoard, stubs/MeasureCar and
// stubs/BatchTester compile this file too) offer as the USB serial port: in raw mode; the app opens its device file.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmartProgrammer
{
    static class Pty
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern int ptsname_r(int fd, byte[] buf, IntPtr len);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] static extern int poll(short[] fds, uint count, int timeout);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);

        /// <summary>Opens a pseudo-terminal in raw mode; returns its master side and gives its device file.</summary>
        public static int Open(out string devicePath)
        {
            int master = posix_openpt(0x102);
            grantpt(master);
            unlockpt(master);
            var name = new byte[128];
            ptsname_r(master, name, (IntPtr)name.Length);
            devicePath = Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));
            int device = open(devicePath, 0x102);
            var termios = new byte[256];
            tcgetattr(device, termios);
            cfmakeraw(termios);
            tcsetattr(device, 0, termios);
            close(device);
            return master;
        }

        /// <summary>Waits up to 200 ms on the master side; returns its poll events (0x10 POLLHUP: no one has the port
        /// open; 0x01 POLLIN: data to read).</summary>
        public static short Poll(int master)
        {
            var fds = new short[] { (short)master, 0, 1, 0 }; // struct pollfd { int fd; short events; short revents; }
            poll(fds, 1, 200);
            return fds[3];
        }

        public static int Read(int master, byte[] buffer) => (int)read(master, buffer, (IntPtr)buffer.Length);

        public static void Write(int master, byte[] data) => write(master, data, (IntPtr)data.Length);

        /// <summary>Reads the frames written to the port (STX, text, ETX) for ever and hands each frame's text to
        /// request; portOpen is told at each poll whether anyone has the port open.</summary>
        public static void ReadFrames(int master, Action<string> request, Action<bool> portOpen = null)
        {
            var buffer = new byte[4096];
            var frame = new StringBuilder();
            bool inFrame = false;
            while (true)
            {
                short events = Poll(master);
                portOpen?.Invoke((events & 0x10) == 0);
                if ((events & 0x10) != 0) // POLLHUP: no one has the port open
                {
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                if ((events & 0x01) == 0)
                    continue;
                int n = Read(master, buffer);
                for (int i = 0; i < n; i++)
                {
                    if (buffer[i] == 0x02) { frame.Clear(); inFrame = true; }
                    else if (buffer[i] == 0x03 && inFrame)
                    {
                        inFrame = false;
                        request(frame.ToString());
                    }
                    else if (inFrame) frame.Append((char)buffer[i]);
                }
            }
        }
    }
}
