using System.Windows.Forms;

using System.IO.Ports;

using log4net;

namespace PelsaLix
{
}
