/*
 * Data holder pairing a Windows Forms mouse button with two key strings.
 */
using System.Windows.Forms;

namespace Meltazo
{
    public class MouseButtonAssignment
    {
        public MouseButtons mouseBtn { get; set; }
        public string keyName { get; set; }
        public string keyAssignment { get; set; }
    }
}
