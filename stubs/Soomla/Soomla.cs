// Stand-in for the Soomla store plug-in's catalogue entry.
namespace Soomla {

	/// <summary>
	/// An item of the store's catalogue, known by its id.
	/// </summary>
	public class VirtualItem {
		private readonly string itemId;

		public VirtualItem (string itemId) {
			this.itemId = itemId;
		}

		public string ItemId {
			get { return itemId; }
		}
	}
}
