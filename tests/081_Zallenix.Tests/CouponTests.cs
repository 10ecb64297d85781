/*
 * Checks CouponHandler against a fake POS workstation and a coupon service, both built as remoting
 * proxies. Only the workstation calls the tests depend on get real answers. GivexStorage and the
 * handler share the workstation, so a mobile id stored through one is seen by the other. The tests
 * cover a coupon on an empty check and an item update on a split check.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using App.Coupons;
using CheckContexts;
using Storage;
using TelteBex;
using Xunit;

namespace Zallenix.Tests
{
    public class CouponTests
    {
        private static readonly ILogWriter Log = new NullLogWriter();

        /// <summary>
        /// The POS workstation: keeps the check attributes written, lists no item on any table and reports
        /// a check without items when Empty is set; every other call answers its type's default.
        /// </summary>
        private class Workstation : RealProxy
        {
            /// <summary>
            /// Keys join a call's first two arguments with "/" and hold the third, so set and get
            /// must pass the same first two arguments.
            /// </summary>
            public readonly Dictionary<string, string> Names = new Dictionary<string, string>();
            public bool Empty;

            public Workstation() : base(typeof(Aloha.IWorkstation)) { }

            public Aloha.IWorkstation Pos { get { return (Aloha.IWorkstation)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                // Value-type returns get their default, such as false or 0. Reference types and
                // void get null.
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                string name;
                // A get for a pair never set falls through and answers null.
                if (call.MethodName == "SetCheckAttribute")
                    Names[call.Args[0] + "/" + call.Args[1]] = (string)call.Args[2];
                else if (call.MethodName == "GetCheckAttribute" && Names.TryGetValue(call.Args[0] + "/" + call.Args[1], out name))
                    value = name;
                else if (call.MethodName == "IsCheckEmpty")
                    value = Empty;
                else if (call.MethodName == "GetPromotionsForChecksOnTable")
                    value = new List<CheckItems.IdCollector>();
                // The reply carries only the return value, with no out arguments.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The coupon service answers every call with null.
        /// </summary>
        private class Service : RealProxy
        {
            public Service() : base(typeof(CouponService.ICouponService)) { }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Each handler gets its own service proxy but the workstation the test passes in, so the
        /// test can read what the handler stored.
        /// </summary>
        private static CouponHandler Handler(Workstation pos)
        {
            return new CouponHandler((CouponService.ICouponService)new Service().GetTransparentProxy(), pos.Pos, Log);
        }

        [Fact]
        public void CouponOnACheckWithoutItemsEndsAsNotApplied()
        {
            // Empty makes IsCheckEmpty return true.
            CouponHandler handler = Handler(new Workstation { Empty = true });
            bool? applied = null;
            string error = null;
            handler.ApplyCouponEnded += (check, code, valid) => applied = valid;
            handler.OperationFailed += (operation, message) => error = message;

            handler.ApplyCoupon(new CheckContext(5, 100), "M123");

            // The coupon ends as not applied, and the failure handler receives the message asking
            // for an item.
            Assert.False(applied);
            Assert.Equal("Item not located on the check\nplease enter item and try again.", error);
        }

        [Fact]
        public void ItemsUpdatedOnACheckOutsideTheSplitTableKeepItsCoupon()
        {
            Workstation pos = new Workstation();
            // The storage writes through the same workstation, so the mobile id lands in its Names
            // map.
            GivexStorage storage = new GivexStorage(pos.Pos, Log);
            storage.SetMobileId(5, "M123");

            // The update must leave the mobile id stored for check 5 in place.
            Handler(pos).UpdateItemsOnSplitCheck(new CheckContext(5, 100), 12);

            Assert.Equal("M123", storage.GetMobileId(5));
        }
    }
}
