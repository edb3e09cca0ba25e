/*
 * Declares a keyboard configuration section whose named string parameters hold soft bump bar
 * commands. The class passes its section name and description to ConfigurationSectionHolder, and
 * exposes each command as a public readonly StringParameter field built by a field initializer
 * with a fixed parameter name and a shared description. Callers reach a command through its field.
 * The fields cannot be reassigned after construction, so each instance keeps the same parameter
 * objects, while loading and storing values is left to the base class and StringParameter.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Configurations
{
  using ZaldeVio.Framework.Configuration;

  public class KeyboardCommand : ConfigurationSectionHolder
  {
    #region Public

    #region Constructors

    /// <summary>
    /// Section name "KeyboardCommand" identifies this section to the base class; C# runs the field
    /// initializers below before this base constructor call, so every parameter object already
    /// exists while the base constructor executes.
    /// </summary>
    public KeyboardCommand()
      : base("KeyboardCommand", "Soft Bump Bar Command Configuration for Keyboard")
    {
    }

    #endregion

    #region Known CBB Commands

    /// <summary>
    /// The toParameter string, not the field name, sets each parameter's name; renaming the field
    /// leaves that string unchanged, while editing the string changes the name the parameter
    /// carries.
    /// </summary>
    public readonly StringParameter SplitDTFC = new StringParameter(
      toParameter: "splitDTFC",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Zoom = new StringParameter(
      toParameter: "zoom",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve = new StringParameter(
      toParameter: "serve",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Sideon = new StringParameter(
      toParameter: "sideon",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Print = new StringParameter(
      toParameter: "print",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Recall = new StringParameter(
      toParameter: "recall",
      description: "Known SoftBumpBar Command");

    /// <summary>
    /// Casing in parameter names is not uniform: "serveheld" is all lower case here, while
    /// "serveHeldFW" and "serveHeldST" below use camel case, so copy the existing string exactly
    /// rather than deriving it from the field name.
    /// </summary>
    public readonly StringParameter Serveheld = new StringParameter(
      toParameter: "serveheld",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter PickList = new StringParameter(
      toParameter: "pickList",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Next = new StringParameter(
      toParameter: "next",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Previous = new StringParameter(
      toParameter: "previous",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Sideoff = new StringParameter(
      toParameter: "sideoff",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Rotate = new StringParameter(
      toParameter: "rotate",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Home = new StringParameter(
      toParameter: "home",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Undo = new StringParameter(
      toParameter: "undo",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Held = new StringParameter(
      toParameter: "held",
      description: "Known SoftBumpBar Command");
    
    /// <summary>
    /// The bun and runner entries below share a prefix-plus-action naming pattern, such as
    /// "bunServe" and "runnerServe", yet each is a separate parameter with its own name.
    /// </summary>
    public readonly StringParameter BunOnOff = new StringParameter(
      toParameter: "bunOnOff",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter BunNext = new StringParameter(
      toParameter: "bunNext",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter BunServe = new StringParameter(
      toParameter: "bunServe",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter RunnerServe = new StringParameter(
      toParameter: "runnerServe",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter RunnerHeld = new StringParameter(
      toParameter: "runnerHeld",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter RunnerNext = new StringParameter(
      toParameter: "runnerNext",
      description: "Known SoftBumpBar Command");

    /// <summary>
    /// The global entries keep fully lower-case names, "globalserve" and "globalserveheld", even
    /// though their field names capitalize only the first letter.
    /// </summary>
    public readonly StringParameter Globalserve = new StringParameter(
      toParameter: "globalserve",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Globalserveheld = new StringParameter(
      toParameter: "globalserveheld",
      description: "Known SoftBumpBar Command");

    /// <summary>
    /// Numbered serve entries map field ServeN to the name "serveN" for N from 1 to 8; adding
    /// another means a new field and a new string in the same form.
    /// </summary>
    public readonly StringParameter Serve1 = new StringParameter(
      toParameter: "serve1",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve2 = new StringParameter(
      toParameter: "serve2",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve3 = new StringParameter(
      toParameter: "serve3",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve4 = new StringParameter(
      toParameter: "serve4",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve5 = new StringParameter(
      toParameter: "serve5",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve6 = new StringParameter(
      toParameter: "serve6",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve7 = new StringParameter(
      toParameter: "serve7",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Serve8 = new StringParameter(
      toParameter: "serve8",
      description: "Known SoftBumpBar Command");

    /// <summary>
    /// Every description in this region is the same text, so the description does not tell one
    /// command from another; only the parameter name does.
    /// </summary>
    public readonly StringParameter ToggleSideOnOff = new StringParameter(
      toParameter: "toggleSideOnOff",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Heldscroll = new StringParameter(
      toParameter: "heldscroll",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Deliver = new StringParameter(
      toParameter: "deliver",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter Changeheld = new StringParameter(
      toParameter: "changeheld",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter ServeHeldFW = new StringParameter(
      toParameter: "serveHeldFW",
      description: "Known SoftBumpBar Command");

    public readonly StringParameter ServeHeldST = new StringParameter(
      toParameter: "serveHeldST",
      description: "Known SoftBumpBar Command");
    #endregion

    #endregion
  }
}
