using System.Windows.Forms;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.Views;
using RalreTia.Controls.MultiTypeInput;
using AlroLix;
using FenbeRia;
using AtgConnect;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;

namespace DrasaRix.StateMachine
{
}
