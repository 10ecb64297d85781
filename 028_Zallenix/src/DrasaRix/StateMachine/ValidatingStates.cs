using Zallenix.Loyalty.TelteTor;
using Zallenix.Loyalty.TelteTor.Amob;
using Zallenix.Loyalty.TelteTor.Helpers;
using Zallenix.Loyalty.TelteTor.QRCode;
using AlroLix;
using FenbeRia;
using Newtonsoft.Json;
using PaymentRequest = Zallenix.Loyalty.TelteTor.PaymentRequest;

namespace DrasaRix.StateMachine
{
}
