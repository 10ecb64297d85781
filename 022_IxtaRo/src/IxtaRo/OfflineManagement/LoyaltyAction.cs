/*
 * Holds one queued loyalty host request, or an accept and close pair, with the guid for each
 * request, and replays it against ILoyaltyApi. The constructors store the request in the field
 * that matches Action. CardNumber, CheckId and AttemptAction then switch on Action to read that
 * same field. AttemptAction returns true when the host call completes and false for failures that
 * LoyaltyConnectionManager classes as network problems. Before a delete is replayed, the host's
 * open assignments are checked to correct the assignment index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using Fenvivia.Ixtafen.Loyalty.Server;
using Fenvivia.Ixtafen.Loyalty.Server.Api;

namespace IxtaRo.OfflineManagement
{
    [Serializable]
    public class LoyaltyAction
    {
        /// <summary>
        /// The single-request constructor sets only the field matching Action, and the pair
        /// constructor sets acceptRequest and closeRequest; the rest stay null.
        /// </summary>
        public TxAssignRequest assignRequest;
        public TxAcceptRequest acceptRequest;
        public TxCloseRequest closeRequest;
        public TxDeleteRequest deleteRequest;
        public TxTransferRequest transferRequest;

        /// <summary>
        /// Leaves every request null and Action at the enum's default value; the fields and
        /// properties must then be set directly.
        /// </summary>
        public LoyaltyAction()
        {
        }

        /// <summary>
        /// Because the request is cast with as, data of the wrong type leaves the field null.
        /// ActionGuid becomes a one-element array, and any action not listed throws.
        /// </summary>
        public LoyaltyAction(LoyaltyActionEnum action, Guid actionGuid, IBagExportable data)
        {
            Action = action;
            ActionGuid = new[] { actionGuid };
            switch (Action)
            {
                case LoyaltyActionEnum.TxAssign:
                    assignRequest = data as TxAssignRequest;
                    break;

                case LoyaltyActionEnum.TxAccept:
                    acceptRequest = data as TxAcceptRequest;
                    // An accept queued on its own is forced to auto-assign, while TxAcceptClose
                    // below keeps the flag as supplied.
                    acceptRequest.autoAssign = true;
                    break;

                case LoyaltyActionEnum.TxClose:
                    closeRequest = data as TxCloseRequest;
                    break;

                case LoyaltyActionEnum.TxDelete:
                    deleteRequest = data as TxDeleteRequest;
                    break;

                case LoyaltyActionEnum.TxTransfer:
                    transferRequest = data as TxTransferRequest;
                    break;

                case LoyaltyActionEnum.TxAcceptClose:
                    acceptRequest = data as TxAcceptRequest;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Pair form used by TxAcceptClose: data needs at least two items, the first read as the
        /// accept and the second as the close. AttemptAction sends ActionGuid[0] with the accept
        /// and ActionGuid[1] with the close. The action argument is stored without being checked.
        /// </summary>
        public LoyaltyAction(LoyaltyActionEnum action, IEnumerable<Guid> actionGuids, IEnumerable<IBagExportable> data)
        {
            Action = action;
            ActionGuid = actionGuids.ToArray();
            var requests = data.ToArray();
            acceptRequest = requests[0] as TxAcceptRequest;
            closeRequest = requests[1] as TxCloseRequest;
        }

        /// <summary>
        /// TxAcceptClose takes the card from its accept request, and any other unlisted action
        /// gives "UnknownCard".
        /// </summary>
        public string CardNumber
        {
            get
            {
                switch (Action)
                {
                    case LoyaltyActionEnum.TxAccept:
                        return acceptRequest.cardNumber;
                    case LoyaltyActionEnum.TxAcceptClose:
                        return acceptRequest.cardNumber;
                    case LoyaltyActionEnum.TxAssign:
                        return assignRequest.cardNumber;
                    case LoyaltyActionEnum.TxClose:
                        return closeRequest.cardNumber;
                    case LoyaltyActionEnum.TxDelete:
                        return deleteRequest.cardNumber;
                    case LoyaltyActionEnum.TxTransfer:
                        return transferRequest.cardNumber;
                    default:
                        return "UnknownCard";
                }
            }
        }

        public int CheckId
        {
            get
            {
                switch (Action)
                {
                    case LoyaltyActionEnum.TxAccept:
                        return acceptRequest.checkID;
                    case LoyaltyActionEnum.TxAcceptClose:
                        return acceptRequest.checkID;
                    case LoyaltyActionEnum.TxAssign:
                        return assignRequest.checkID;
                    case LoyaltyActionEnum.TxClose:
                        return closeRequest.checkID;
                    case LoyaltyActionEnum.TxDelete:
                        return deleteRequest.checkID;
                    case LoyaltyActionEnum.TxTransfer:
                        // A transfer reports its new check ID. Other actions use their request's
                        // checkID, and unlisted ones give 0.
                        return transferRequest.newCheckID;
                    default:
                        return 0;
                }
            }
        }

        public LoyaltyActionEnum Action { get; set; }
        public Guid[] ActionGuid { get; set; }

        /// <summary>
        /// Any exception not classed as a network problem is logged and rethrown.
        /// </summary>
        public virtual bool AttemptAction(ILoyaltyApi api, ILogWriter debout)
        {
            debout.WriteFunctionStart("AttemptAction");
            try
            {
                switch (Action)
                {
                    case LoyaltyActionEnum.TxAssign:
                        // An offline assign is followed by an accept under a fresh guid that
                        // accepts nothing and rejects every reward in the assign response.
                        var response = api.TxAssign(ActionGuid[0], assignRequest);
                        var acceptRequest = CreateAcceptRequest(assignRequest, response);

                        api.TxAccept(Guid.NewGuid(), acceptRequest);
                        break;

                    case LoyaltyActionEnum.TxClose:
                        api.TxClose(ActionGuid[0], closeRequest);
                        break;

                    case LoyaltyActionEnum.TxDelete:
                        // The stored index can differ from the host's. A null result means no open
                        // assignment matches, so the delete is skipped, yet the method still
                        // returns true.
                        var actualAssignmentIndex = FindAssignmentIdForCardAndCheck(api, deleteRequest);
                        if (!actualAssignmentIndex.HasValue)
                        {
                            debout.Write(LogSeverityLevel.Warning,
                                "Attempting to process queued delete for card {0} and check {1}, but found no open assignment to delete.  Canceling request",
                                deleteRequest.cardNumber, deleteRequest.checkID);
                            break;
                        }

                        // For example, a queued index of 2 against a host index of 3 is logged,
                        // and 3 is sent.
                        if (actualAssignmentIndex.Value != deleteRequest.assignmentIndex)
                        {
                            debout.Write(LogSeverityLevel.Major,
                                "Stored assignment ID did not match loyalty host, updating from {0} to {1}",
                                deleteRequest.assignmentIndex, actualAssignmentIndex);
                            deleteRequest.assignmentIndex = actualAssignmentIndex.Value;
                        }
                        api.TxDelete(ActionGuid[0], deleteRequest);
                        break;

                    case LoyaltyActionEnum.TxTransfer:
                        api.TxTransfer(ActionGuid[0], transferRequest);
                        break;

                    case LoyaltyActionEnum.TxAcceptClose:
                        // this. is required because the local acceptRequest declared in the
                        // TxAssign case is in scope for the whole switch block and hides the
                        // field.
                        api.TxAcceptClose(ActionGuid[0], this.acceptRequest, ActionGuid[1], closeRequest);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return debout.WriteFunctionReturning("AttemptAction", true);
            }
            catch (Exception e)
            {
                debout.WriteException("AttemptAction", e);

                if (!LoyaltyConnectionManager.IsNetworkProblem(e))
                {
                    throw;
                }
            }

            return debout.WriteFunctionReturning("AttemptAction", false);
        }

        /// <summary>
        /// Queries the card's open assignments and returns the index of the first one whose check
        /// number and date of business both match the request, or null if none match. If the query
        /// throws for any reason, the stored index is returned, so the delete goes ahead with it.
        /// </summary>
        private int? FindAssignmentIdForCardAndCheck(ILoyaltyApi api, TxDeleteRequest deleteRequest)
        {
            try
            {
                var openAssignmentResponse = api.TxGetOpenAssignments(
                    Guid.NewGuid(),
                    new TxGetOpenAssignmentsRequest
                    {
                        cardNumber = deleteRequest.cardNumber
                    });

                return openAssignmentResponse.openAssignments
                    .Where(x => x.checkNumber == deleteRequest.checkID && x.dateOfBusiness == deleteRequest.dateOfBusiness)
                    .Select(x => (int?)x.assignmentIndex)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
                return deleteRequest.assignmentIndex;
            }
        }

        /// <summary>
        /// Index, check and date come from the original request, and the card number comes from the
        /// response. Each returned reward becomes a rejected reward with its program IDs, tier and
        /// iteration.
        /// </summary>
        private TxAcceptRequest CreateAcceptRequest(TxAssignRequest assignRequest, TxAssignResponse assignResponse)
        {
            return new TxAcceptRequest
            {
                assignmentIndex = assignRequest.assignmentIndex,
                autoAssign = true,
                cardNumber = assignResponse.cardNumber,
                checkID = assignRequest.checkID,
                dateOfBusiness = assignRequest.dateOfBusiness,
                rewardsAccepted = new List<AcceptedReward>(),
                rewardsRejected = assignResponse.rewards.Select(x => new RejectedReward
                {
                    hstRewardProgramID = x.hstRewardProgramID,
                    iteration = x.iteration,
                    rejectionReason = "Offline assignment",
                    rewardProgramID = x.rewardProgramID,
                    tierID = x.tierID
                }).ToList()
            };
        }

        /// <summary>
        /// Handles only TxAssign, handing back the host response in result without a follow-up
        /// accept. Other actions throw an ArgumentOutOfRangeException that is not caught here. Only
        /// a SocketException yields false; any other exception propagates, with result left null.
        /// </summary>
        public virtual bool AttemptAction(ILoyaltyApi api, ILogWriter debout, out object result)
        {
            debout.WriteFunctionStart("AttemptAction");
            result = null;
            try
            {
                switch (Action)
                {
                    case LoyaltyActionEnum.TxAssign:
                        result = api.TxAssign(ActionGuid[0], assignRequest);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return debout.WriteFunctionReturning("AttemptAction", true);

            }
            catch (System.Net.Sockets.SocketException e)
            {
                debout.WriteException("AttemptAction", e);
            }

            return debout.WriteFunctionReturning("AttemptAction", false);
        }
    }
}
