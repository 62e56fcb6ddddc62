/*
 * Stand-in for the DVR client's task base form, which cannot be had here: a plain Form.
 */
using System.Windows.Forms;

namespace Ralsavel.DVRClientTasks
{
    public class ClientTaskMainForm : Form
    {
    }
}
