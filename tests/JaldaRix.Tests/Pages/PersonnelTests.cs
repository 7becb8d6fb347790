using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Franchisee.PersonnelDocuments;
using JaldaRix.Portable.Franchisee.PersonnelProfile;
using JaldaRix.Portable.PersonnelCriminalRecord;
using JaldaRix.Portable.PersonnelHealthScreening;
using JaldaRix.Tests.Support;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // A licensee's personnel: the list, the profile hub and its sections. Seed: Carla Reyes (FacilityPersonnelId 503,
    // GenericPersonnelId 104, caregiver at Sunrise) has one health screening; Diane Foster (504) one criminal-record statement.
    public class PersonnelTests
    {
        [Fact]
        public async Task TheListShowsTheStaffAndCallsAndViewsOne()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();

            var carla = Row(list.Named<RadListView>("listView"), "Carla Reyes");
            Assert.Contains("Caregiver", carla.Texts());
            LabelIn(carla, "Call").Tap();
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the call");
            Assert.Equal("tel:559-555-0104", Launcher.OpenedUris[0].OriginalString);

            LabelIn(carla, "View").Tap();
            var hub = await Phone.ShownAs<PageFranPersonnelView>();
            Assert.Equal("Carla Reyes", hub.Named<Label>("lblName").Text);
            Assert.Equal("Caregiver", hub.Named<Label>("lblPosition").Text);
        }

        [Fact]
        public async Task EachTileOfTheHubOpensItsPageForThatPerson()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var tiles = new (string Tile, Type Page)[]
            {
                ("General Info", typeof(PageFranPersonnelPersonalInfo)), ("Facility Related Info", typeof(PageFranPersonnelFacilityInfo)),
                ("Other Info", typeof(PageFranPersonnelOtherInfo)), ("Criminal Record Statements", typeof(PageCriminalList)),
                ("Required Documents", typeof(PersonnelDoc)), ("Health Screening", typeof(HealthScreeningList))
            };

            foreach (var (tile, type) in tiles)
            {
                var page = await OpenTile(hub, tile);
                Assert.IsType(type, page);
                Assert.Equal("CARLA REYES", page.Named<Label>("lblName").Text);
                Assert.Equal("06/11/1990", page.Named<Label>("lblBirthDate").Text);
                if (page is HealthScreeningList)
                    await Phone.Until(() => page.Named<RadListView>("listView").LogicalChildren.Count == 1, "the screenings");
                await hub.Navigation.PopAsync();
            }
        }

        [Fact]
        public async Task GeneralInfoSavesTheEditsAndTheNewPhoto()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var page = await OpenTile(hub, "General Info");
            Assert.Equal("Carla", page.Named<RadEntry>("TxtFirstName").Text);
            Assert.Equal("Caregiver", ((GenericPersonnelPosition)page.Named<RadListPicker>("DdlPosition").SelectedItem).PositionName);
            Assert.Equal("California", ((State)page.Named<RadListPicker>("DdlState").SelectedItem).LongName);

            var photo = Path.GetTempFileName();
            var bytes = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 };
            File.WriteAllBytes(photo, bytes);
            CrossMedia.PhotosToPick.Enqueue(new MediaFile(photo));
            page.Named<Button>("btnUpdatePic").SendClicked();
            page.Named<RadEntry>("TxtCity").Text = "Madera";
            var positions = page.Named<RadListPicker>("DdlPosition");
            positions.SelectedItem = positions.ItemsSource.Cast<GenericPersonnelPosition>().Single(p => p.PositionName == "Habilitation Worker");
            page.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("General information updated", (await Phone.AlertAfter(0)).Message);
            await Phone.ShownAs<PageFranPersonnelView>();
            Assert.Equal(("Madera", 4), (api.Store.Person(104).City, api.Store.Person(104).GenericPersonnelPositionId));
            page = await OpenTile(hub, "General Info");
            Assert.Equal("Madera", page.Named<RadEntry>("TxtCity").Text);
            Assert.Equal(bytes, await Fetch(((UriImageSource)page.Named<Image>("ImgAttached").Source).Uri));
        }

        private static async Task<byte[]> Fetch(Uri uri)
        {
            using var http = new HttpClient();
            return await http.GetByteArrayAsync(uri);
        }

        private static async Task<PageFranPersonnels> OpenList()
        {
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>("imgPersonnels").Tap();
            return await Phone.ShownAs<PageFranPersonnels>();
        }

        private static async Task<PageFranPersonnelView> OpenHub(string fullName)
        {
            var list = await OpenList();
            LabelIn(Row(list.Named<RadListView>("listView"), fullName), "View").Tap();
            return await Phone.ShownAs<PageFranPersonnelView>();
        }

        // Taps the tile of the hub captioned so and returns the page it opened, once loaded.
        private static async Task<Page> OpenTile(PageFranPersonnelView hub, string caption)
        {
            hub.Descendants().OfType<Frame>().Single(f => f.Texts().Contains(caption)).Tap();
            await Phone.Until(() => Phone.Shown != hub, "the page of " + caption);
            return await Phone.Settled();
        }

        // The realized row of the person with this name.
        private static Element Row(RadListView list, string fullName) =>
            list.LogicalChildren.Single(r => ((FacilityPersonnel)r.BindingContext).FullName == fullName);

        private static View LabelIn(Element root, string text) => root.Descendants().OfType<Label>().Single(l => l.Text == text);
    }
}
