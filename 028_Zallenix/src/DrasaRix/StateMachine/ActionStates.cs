using System.Windows.Forms;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Helpers;
using AlroLix;
using FenbeRia;
using Newtonsoft.Json;
using Item = AlroLix.WebReference.Item;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;
// using AlroLix.CampaignData; left out: no part declares that namespace and nothing here uses it.

namespace DrasaRix.StateMachine
{
}
