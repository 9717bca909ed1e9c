/*
 * Each test starts scene 0 offline in its constructor, so the built-in names and prices apply and
 * no test sees another's clicks. Commands go through Session.Run, which returns the printed
 * screen, and the test asserts on lines of that text. Session.Block picks out an item's label line
 * and the lines after it. Marked is the text printed for the current choice, so the tests can
 * check which entry is marked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Browsing, menus, items, review and going home with the built-in names and prices (offline), and
/// the selection rules they rest on.
/// </summary>
public class JobTests {
    /// <summary>
    /// This is the exact text the screen prints for a marked entry. It is matched inside an item's
    /// block.
    /// </summary>
    private const string Marked = "color=RGBA(1, 0.6, 0, 1) (in)";

    public JobTests() {
        Session.Begin(false);
    }

    [Fact]
    public void NextAndPreviousMoveTheCameraAndSwapThumbnails() {
        string screen = Session.Run("click Next");
        // After Next, the camera moves to x 25, where Shape2 sits. Next turns off because Shape2
        // is the last shape, and Previous turns off again after going back.
        Assert.Contains("Main Camera pos=(25, 0, -12.3)", screen);
        Assert.Contains("Shape1(Clone) pos=(0, 0, 0) rot=(270, 90, 0)", screen);
        Assert.Contains("Shape2(Clone) pos=(25, 0, 0) rot=(270, 150, 0)", screen);
        Assert.Matches("Next .*\\[button off\\]", screen);
        Assert.Matches("Previous .*\\[button\\]", screen);
        Assert.Contains("Thumbnail(Clone) sprite=Granite", screen);

        screen = Session.Run("click Previous");
        Assert.Contains("Main Camera pos=(0, 0, -12.3)", screen);
        Assert.Matches("Previous .*\\[button off\\]", screen);
        Assert.Contains("Thumbnail(Clone) sprite=Marble", screen);
    }

    [Fact]
    public void MainMenuButtonTurnsTheShapeAndOpensItsCategories() {
        string screen = Session.Run("click Next", "click Select", "click Control Panels");
        // Clicking Control Panels turns the shape to y 150 and moves the camera. The two-line
        // block under its label carries the mark of the active main menu.
        Assert.Contains("Shape2(Clone) pos=(0, 4.5, -0.77) rot=(270, 150, 0)", screen);
        Assert.Contains("Main Camera pos=(3, 2, -6)", screen);
        Assert.Contains("Wall(Clone) material=Granite pos=(0.87, -10.5, -0.27)", screen);
        Assert.Contains(Marked, Session.Block(screen, "Label \"Control Panels\"", 2));
        Assert.Contains("Panel Styles", screen);
        Assert.Contains("Panel Colors", screen);
        Assert.Contains("SemiMenuPanel (in)", screen);

        // Each Menu click toggles the side panel, out and then back in.
        Assert.Contains("SemiMenuPanel (out)", Session.Run("click Menu"));
        Assert.Contains("SemiMenuPanel (in)", Session.Run("click Menu"));
        Assert.Contains("Main Camera pos=(0, 1, -10)", Session.Run("click Doors"));
    }

    [Fact]
    public void CategoryListsItemsWithPricesAndMarksTheCurrentChoice() {
        string screen = Session.Run("click Next", "click Select", "click Doors", "click Door Styles");
        Assert.Contains("Title \"Chosse Style\"", screen);
        // A three-line block covers the label, the price and the mark line of one item.
        string classic = Session.Block(screen, "Label \"Classic\"", 3);
        Assert.Contains("Price \"100 £\"", classic);
        Assert.Contains(Marked, classic);
        string sliding = Session.Block(screen, "Label \"Sliding\"", 3);
        Assert.Contains("Price \"150 £\"", sliding);
        Assert.DoesNotContain(Marked, sliding);
    }

    [Fact]
    public void ItemsSwapTheDoorAndRecolourAPart() {
        string screen = Session.Run("click Next", "click Select", "click Doors", "click Door Styles", "click Sliding");
        // DoorSlot's next line is the door now fitted: Door2 replaces Door1 and keeps Steel as its
        // material.
        Assert.Contains("Door2(Clone) material=Steel pos=(0, 5.5, -0.77) rot=(270, 90, 0)", Session.Block(screen, "DoorSlot", 1));
        Assert.DoesNotContain("Door1(Clone)", screen);
        Assert.Contains("Roof(Clone) material=Gold", Session.Run("click Light Roofs", "click Roof Colors", "click Gold"));
        Assert.Equal("Door2(Clone)", GameManager.Instance.CurrentShape.Shape_Container.Shape_Container.Door.name);
    }

    /// <summary>
    /// Rows carry each part's total, the detail row its items; the overall total is their sum.
    /// </summary>
    [Fact]
    public void ReviewShowsEachPartWithItsPricesAndTheTotal() {
        // Door 170 £ is Sliding 150 plus Steel 20, and 170 + 70 + 220 + 25 gives the 485 £ total.
        string screen = Session.Run("click Next", "click Select", "click Doors", "click Door Styles", "click Sliding", "click Submit", "click Door");
        Assert.Contains("Price \"170 £\"", Session.Block(screen, "Label \"Door\"", 1));
        Assert.Contains("Price \"70 £\"", Session.Block(screen, "Label \"ControlPanel\"", 1));
        Assert.Contains("Price \"220 £\"", Session.Block(screen, "Label \"Body\"", 1));
        Assert.Contains("Price \"25 £\"", Session.Block(screen, "Label \"Cell\"", 1));
        Assert.Contains("Total \"485 £\"", screen);
        string detail = Session.Block(screen, "ReviewDetail(Clone)", 14);
        // The embedded newlines and 16-space indents must match the screen's nesting exactly.
        Assert.Contains("Style \"Door Styles\"\n                Name \"Sliding\"\n                Price \"150 £\"", detail);
        Assert.Contains("Style \"Door Colors\"\n                Name \"Steel\"\n                Price \"20 £\"", detail);
        Assert.Contains("DetailImage(Clone) sprite=Sliding", detail);
        Assert.Contains("Total \"170 £\"", detail);

        screen = Session.Run("click Contact");
        Assert.DoesNotContain("ReviewPanel", screen);
        Assert.Contains("Name [input \"\"]", screen);
        screen = Session.Run("click Cancel", "click Submit");
        // Only one Door row follows the last QuoteDialog, so opening the review again rebuilds its
        // rows without adding a second set.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen.Substring(screen.LastIndexOf("QuoteDialog")), "Label \"Door\""));
    }

    [Fact]
    public void HomeReturnsToThePreviewAndEscapeQuits() {
        // Without Next, Select picks the first shape.
        Session.Run("click Select");
        GameManager game = GameManager.Instance;
        string screen = Session.Run("click Home");
        Assert.Contains("PreviewerManager", screen);
        // Going home keeps exactly one GameManager on screen, and it is the same instance as
        // before.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "GameManager"));
        Assert.Same(game, GameManager.Instance);

        Session.Run("key Escape");
        Assert.True(Player.QuitRequested);
    }

    /// <summary>
    /// IsThisItemSelected: a style by its prefab's clone name, a colour by the material's name.
    /// </summary>
    [Fact]
    public void ChangedStyleAndColourAreMarkedWhenTheCategoryOpensAgain() {
        string screen = Session.Run("click Next", "click Select", "click Doors", "click Door Styles", "click Sliding",
                                    "click Door Colors", "click Gold", "click Door Styles");
        // After switching styles and colours, reopening Door Styles marks Sliding instead of the
        // default Classic.
        Assert.Contains(Marked, Session.Block(screen, "Label \"Sliding\"", 3));
        Assert.DoesNotContain(Marked, Session.Block(screen, "Label \"Classic\"", 3));
        screen = Session.Run("click Door Colors");
        Assert.Contains(Marked, Session.Block(screen, "Label \"Gold\"", 3));
        Assert.DoesNotContain(Marked, Session.Block(screen, "Label \"Steel\"", 3));
    }

    /// <summary>
    /// The item already selected is not applied again; a new main menu or category starts the item
    /// selection over, so its item with the old index applies.
    /// </summary>
    [Fact]
    public void UiManagerSelectionRules() {
        Session.Run("click Next", "click Select", "click Doors", "click Door Styles", "click Sliding");
        GameObject door = GameManager.Instance.CurrentShape.Shape_Container.Shape_Container.Door;
        // Clicking the selected item again leaves the very same door object in place, so nothing
        // was applied.
        Session.Run("click Sliding");
        Assert.Same(door, GameManager.Instance.CurrentShape.Shape_Container.Shape_Container.Door);

        string screen = Session.Run("click Walls", "click Wall Colors");
        // In the new category, none of the ten lines under Items carries the mark.
        Assert.DoesNotContain(Marked, Session.Block(screen, "Items", 10));
        Assert.Contains("Wall(Clone) material=Steel", Session.Run("click Steel"));
        Assert.Contains("Wall(Clone) material=Oak", Session.Run("click Wall Textures", "click Oak"));
    }
}
