using System.Windows.Forms;
using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Helpers;
using AlroLix;
using FenbeRia;
using Newtonsoft.Json;
using Item = AlroLix.Item;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;
using AlroLix.CampaignData;

namespace DrasaRix.StateMachine
{
}
