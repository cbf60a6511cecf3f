/*
 * User control pairing a label with a read-only text box. PieceLabel and Piece get and set their
 * text directly, with no checking of the value.
 */
using System.Windows.Forms;

namespace Cydario.Licensing
{
    public partial class ctrlLicensePiece : UserControl
    {
        public ctrlLicensePiece()
        {
            InitializeComponent();
        }

        public string PieceLabel
        {
            get { return lblLicensePiece.Text; }
            set { lblLicensePiece.Text = value; }
        }

        public string Piece
        {
            get { return txtLicensePiece.Text; }
            set { txtLicensePiece.Text = value; }
        }
    }
}
