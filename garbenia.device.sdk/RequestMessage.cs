namespace garbenia.device.sdk
{
  /// <summary>
  /// Defines messages that are sent by the client, all messages which are sent by the client also expect a response.
  /// </summary>
  public class RequestMessage : Message
  {

    /// <summary>
    /// Creates a basic request message
    /// </summary>
    public RequestMessage()
    {
      // 5000 ms gives a five-second default wait for the response.
      DisconnectAfter = false;
      MaximumExecutionTime = 5000;
    }

    /// <summary>
    /// Creates a request message from an existing message
    /// </summary>
    /// <param name="source">The message associated with the request.</param>
    public RequestMessage(Message source)
      : base(source)
    {
      // Only the timeout is set here. DisconnectAfter is not assigned by this constructor.
      MaximumExecutionTime = 5000;
    }

    /// <summary>
    /// The expected response to this message request
    /// </summary>
    /// <returns></returns>
    public virtual string ExpectedResponse
    { get; set; }

    /// <summary>
    /// Used to indicate if the socket server should disconnect after responding to this request message.
    /// </summary>
    /// <returns></returns>
    public virtual bool DisconnectAfter
    { get; set; }

    /// <summary>
    /// Creates the message to respond to this request, the response is based on this object
    /// </summary>
    /// <param name="source">The source message.  This MUST be an equivilant response with valid data.</param>
    /// <returns></returns>
    public virtual Message CreateResponseType(Message source)
    {
      // By default the raw reply is returned unchanged. Subclasses override this to wrap it in
      // their typed response.
      return source;
    }

    /// <summary>
    /// The maximum amount of time in milliseconds to wait for a response to this request.  The request should never wait longer than this amount of time for the response.
    /// </summary>
    /// <returns></returns>
    public int MaximumExecutionTime
    { get; set; }
  }
}
