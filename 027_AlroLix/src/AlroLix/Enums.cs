namespace AlroLix
{
    /// <summary>What a workflow does on the check once its web-service call returns.</summary>
    public enum OperationType
    {
        SidebarAction,
        ApplyPayment,
        RemovePayment,
        AddItem,
        AddWebServiceSelection,
        NoPrint,
        RunNextAction
    }

    /// <summary>Where a workflow's output message goes.</summary>
    public enum OutputActionType
    {
        Print,
        Display
    }

    /// <summary>The kind of value a RefInputParameter asks the user for.</summary>
    public enum InputParameterType
    {
        Text,
        Numeric
    }

    /// <summary>The message a web-service call definition sends (ReqMsgFactory.BuildRequest).</summary>
    public enum WebServiceMessageType
    {
        ReqMsg01,
        ReqMsg02,
        ReqMsg03,
        RemMsg03,
        PosMsg03,
        ConToken,
        // The fixed workflows (StaticWorkflows) name the message by its event: an item removed
        // sends the RemMsg03, a closed check the close message, a posted confirmation the ConToken.
        ItemRemoved = RemMsg03,
        CloseCheck = PosMsg03,
        PostComplete = ConToken
    }

    /// <summary>Outcome of a web-service call: WebServiceCallDefinition.IsSuccessCode, or no reply.</summary>
    public enum ServiceCallResult
    {
        Success,
        Fail,
        Unknown,
        Timeout
    }
}
