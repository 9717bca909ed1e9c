/*
 * Each test gets its own Database fixture, because xUnit builds a fresh DatabaseTests instance per
 * test. The fixture copies every JSON data file into a new temporary folder, starts ConfiguratorDb
 * on a free loopback port and sets RESTCLIENT_BASE_URL so the client code reaches that server.
 * Dispose clears the variable, stops the server and deletes the folder. Tests start the scene
 * through Session, wait until the database's names have replaced the built-in ones, click through
 * it, and then check both the printed screen and the request files the server stores under Folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// Starts the database replacement on a free loopback port with a copy of the shipped data, and
/// points the REST client at it; one for each test.
/// </summary>
public class Database : IDisposable {
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so each fixture has a folder of its own
    /// and stored requests from different tests never mix.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "configurator-db-" + Guid.NewGuid().ToString("N"));
    private readonly HttpListener listener;

    public Database() {
        // This path climbs four levels from the test binary folder to reach the data, so it
        // depends on the build output layout.
        string data = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/ConfiguratorDb/db/Data");
        foreach (string file in Directory.GetFiles(data, "*.json", SearchOption.AllDirectories)) {
            // Keeping the path relative to the data root mirrors its subfolders under Folder/Data.
            // CreateDirectory is needed because File.Copy does not create missing folders.
            string copy = Path.Combine(Folder, "Data", Path.GetRelativePath(data, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // Binding to port 0 lets the OS pick a free port. The probe is then stopped, which
        // releases the port so ConfiguratorDb can bind to it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener = ConfiguratorDb.Start(Folder, port);
        Environment.SetEnvironmentVariable("RESTCLIENT_BASE_URL", "http://127.0.0.1:" + port);
    }

    /// <summary>
    /// Returns the text of each stored request file, or an empty array while no request has created
    /// the folder yet.
    /// </summary>
    public string[] Requests() {
        string stored = Path.Combine(Folder, "Requestes");
        return Directory.Exists(stored) ? Directory.GetFiles(stored).Select(File.ReadAllText).ToArray() : new string[0];
    }

    public void Dispose() {
        // Dispose undoes the constructor in reverse order. Passing true to Directory.Delete also
        // removes the copied data and the stored requests.
        Environment.SetEnvironmentVariable("RESTCLIENT_BASE_URL", null);
        listener.Stop();
        Directory.Delete(Folder, true);
    }
}

/// <summary>
/// Selecting a shape, the database's names and prices and sending a quote, against the database
/// replacement, and the branches of the quote request.
/// </summary>
public class DatabaseTests : IDisposable {
    private readonly Database db = new Database();

    public void Dispose() {
        db.Dispose();
    }

    /// <summary>
    /// Scene 1 with Shape2; online, once the menus and the shape's textures came from the database.
    /// </summary>
    private static void OpenShape2(bool online) {
        Session.Begin(online);
        // Offline, this wait ends at once. Online, it runs until every main menu button's first
        // colour name contains a space, which this test takes as the sign that the database names
        // have arrived.
        Session.WaitFor(() => !online || GameManager.Instance.ShapesProperties.MainMenuButtons.All(m => m.ColorMaterailsList.Color_Materials[0].ItemName.Contains(' ')));
        Session.Run("click Next", "click Select");
        // After Select, waits until the shape's first texture carries the database name "Black
        // Granite" instead of the built-in "Granite".
        Session.WaitFor(() => !online || GameManager.Instance.CurrentShape.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials[0].ItemName == "Black Granite");
    }

    [Fact]
    public void SelectLoadsTheConfiguratorWithThePickedShape() {
        Session.Begin(true);
        string screen = Session.Run("click Next", "click Select");
        Assert.Contains("Shape2(Clone) pos=(0, 4.5, -0.77) rot=(270, 90, 0)", screen);
        // Split yields one more piece than there are matches, so this asserts that exactly four
        // main menu buttons are on screen.
        Assert.Equal(4, screen.Split("MainMenuButton(Clone)").Length - 1);
        foreach (string label in new[] { "Doors", "Control Panels", "Walls", "Light Roofs" }) {
            Assert.Contains("Label \"" + label + "\"", screen);
        }
    }

    [Fact]
    public void MenusAndShapeTexturesCarryTheDatabasesNamesAndPrices() {
        OpenShape2(true);
        string screen = Session.Run("click Doors", "click Door Styles");
        // Block with 1 returns the label line and the line after it, where the item's price is
        // printed.
        Assert.Contains("Price \"165 £\"", Session.Block(screen, "Label \"Sliding Door\"", 1));
        screen = Session.Run("click Walls", "click Wall Textures");
        Assert.Contains("Price \"230 £\"", Session.Block(screen, "Label \"Black Granite\"", 1));
        screen = Session.Run("click Submit", "click Body");
        Assert.Contains("Name \"Black Granite\"", Session.Block(screen, "ReviewDetail(Clone)", 6));

        ShapeManger shape = GameManager.Instance.CurrentShape;
        // PostShape makes the shape's texture list change to the two names below, in that order.
        // The wait covers the time the reply takes to arrive.
        shape.PostShape();
        Session.WaitFor(() => shape.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials[0].ItemName == "Carrara Marble");
        Assert.Equal(new[] { "Carrara Marble", "Walnut Wood" }, shape.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials.Select(t => t.ItemName));
    }

    [Fact]
    public void SendPostsTheContactAndTheReviewThenResets() {
        OpenShape2(true);
        // The trailing "wait 0.5" runs frames so the post can complete before the screen is
        // printed.
        string screen = Session.Run("click Submit", "click Contact", "type Name Ann Smith", "type Phone 0123", "type Email ann@example.org",
                                    "type Website ann.example.org", "click Send", "wait 0.5");
        Assert.Contains("Success \"Your request was sent\"", screen);
        // The request file may appear after the success text, so the test waits for it.
        // Assert.Single then proves that exactly one request was stored.
        Session.WaitFor(() => db.Requests().Length > 0);
        string request = Assert.Single(db.Requests());
        Assert.Contains("\"UserData\":{\"UserName\":\"Ann Smith\",\"PhoneNumber\":\"0123\",\"Email\":\"ann@example.org\",\"Website\":\"ann.example.org\"}", request);
        // The posted default door style carries the database price 110, not the built-in price
        // 100.
        Assert.Contains("{\"ItemType\":\"Door\",\"Items\":[{\"ItemType\":\"Door Styles\",\"ItemName\":\"Classic Door\",\"ItemPrice\":110", request);
        Assert.Contains("\"ItemName\":\"Black Granite\",\"ItemPrice\":230", request);

        // After five more seconds the dialog has closed, and reopening Contact shows the Name
        // field reset to empty.
        screen = Session.Run("wait 5");
        Assert.DoesNotContain("QuoteDialog", screen);
        Assert.Contains("Name [input \"\"]", Session.Run("click Submit", "click Contact"));

        // Port 1 on loopback has no listener, so the send fails and takes the connection-error
        // branch. Dispose later clears the variable.
        Environment.SetEnvironmentVariable("RESTCLIENT_BASE_URL", "http://127.0.0.1:1");
        screen = Session.Run("type Name Ann Smith", "type Phone 0123", "type Email ann@example.org", "click Send", "wait 0.5");
        Assert.Contains("Error \"Connection Error, Can't Send Your Request\"", screen);
        Assert.DoesNotContain("Success", screen);
    }

    /// <summary>
    /// CheckInputs: the first empty of the first three fields gives its message and nothing is
    /// posted; the website may stay empty.
    /// </summary>
    [Fact]
    public void SendChecksTheFirstThreeFieldsOnly() {
        OpenShape2(true);
        // With Name filled and Phone and Email empty, only the Phone message shows, because Phone
        // is the first empty field.
        string screen = Session.Run("click Submit", "click Contact", "type Name Ann", "click Send");
        Assert.Contains("Error \"Please Check PhoneField\"", screen);
        Session.Run("wait 0.5");
        Assert.Empty(db.Requests());

        screen = Session.Run("type Phone 0123", "type Email ann@example.org", "click Send");
        // Once the first three fields are filled, the error text is set to empty and the request
        // is posted.
        Assert.Contains("Error \"\"", screen);
        Session.WaitFor(() => db.Requests().Length > 0);
        Assert.Contains("\"Website\":\"\"", Assert.Single(db.Requests()));
    }

    /// <summary>
    /// Offline the menu is built at once with the built-in names, and Send gives the connection
    /// error without posting.
    /// </summary>
    [Fact]
    public void OfflineKeepsBuiltInDataAndRefusesToSend() {
        OpenShape2(false);
        // Offline, the menu keeps the built-in name "Granite" at 220 £, against the database's
        // "Black Granite" at 230 £.
        string screen = Session.Run("wait 0.5", "click Walls", "click Wall Textures");
        Assert.Contains("Price \"220 £\"", Session.Block(screen, "Label \"Granite\"", 1));
        screen = Session.Run("click Submit", "click Contact", "type Name Ann", "type Phone 0123", "type Email ann@example.org", "click Send");
        Assert.Contains("Error \"Connection Error, Can't Send Your Request\"", screen);
        Session.Run("wait 0.5");
        Assert.Empty(db.Requests());
    }
}
