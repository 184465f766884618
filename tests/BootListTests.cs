/*
 * Each test resets the engine host, builds a boot row component, initialises it with boots looked
 * up by id and reads back its texts, sprites, bar scales, condition rows and button. Ownership is
 * set from outside through PurchaseStore, SettingsStore, progress values and Unibiller purchase
 * counts. A row only sees such a change when it is built again or updateBootData is called.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The BootList rows (library parts) through BootsStore, ProgressStore, PurchaseStore and the Unibill stand-in.
public class BootListTests {

	// Rows tap their buttons with the scene's AudioManager present, as in a scene.
	static void start() {
		EngineHost.reset();
		EngineHost.build<AudioManager>("AudioManager");
	}

	/// <summary>
	/// Builds a new row on every call, so each check sees the stores as they are at init time.
	/// </summary>
	static T row<T>(string bootId) where T : BootListItem {
		T item = EngineHost.build<T>("row");
		item.init(BootsStore.retrieveBootsById(bootId));
		return item;
	}

	/// <summary>
	/// Searches only direct children, in child order, skipping those without an UnlockableItem.
	/// Index 0 is therefore the first condition row placed under the item.
	/// </summary>
	static List<UnlockableItem> conditions(BootListItem item) {
		List<UnlockableItem> list = new List<UnlockableItem>();
		for(int i = 0; i < item.transform.childCount; i++) {
			UnlockableItem unlockable = item.transform.GetChild(i).GetComponent<UnlockableItem>();
			if(unlockable != null) {
				list.Add(unlockable);
			}
		}
		return list;
	}

	[Fact]
	public void largeRowShowsTheBoots() {
		start();
		BootListLargeItem item = row<BootListLargeItem>("rocket");

		Assert.Same(Resources.Load("Boots/rocket", typeof(Sprite)), item.sprite.sprite);
		Assert.Equal("Rocket", item.bootName.text);
		// The power and curve values show as each fill bar's local x scale, compared to 4 decimal
		// places.
		Assert.Equal(0.9f, item.powerBar.fillBar.transform.localScale.x, 4);
		Assert.Equal(0.6f, item.curveBar.fillBar.transform.localScale.x, 4);
		Assert.Equal("Power:", item.powerBar.title.text);
		Assert.Equal("$2.99", item.price.text);
		Assert.True(item.orDivider.activeSelf);
		Assert.Equal("or", item.orText.text);

		List<UnlockableItem> rows = conditions(item);
		Assert.Equal(2, rows.Count);
		Assert.Equal("Play 25 games", rows[0].text.text);
		Assert.Equal("Own the Striker boots", rows[1].text.text);
		// Condition rows stack downward 85 units apart.
		Assert.Equal(rows[0].transform.localPosition.y - 85, rows[1].transform.localPosition.y, 3);
		Assert.True(rows[0].todo.activeSelf);
		Assert.False(rows[0].done.activeSelf);
	}

	[Fact]
	public void smallRowsShowLogoDescriptionBarsAndPrice() {
		start();
		BootListSmallItem small = EngineHost.build<BootListSmallItem>("small");
		small.init(BootsStore.retrieveBootsById("striker"), "More power");
		Assert.Same(Resources.Load("BootsLogo/striker_logo", typeof(Sprite)), small.logo.sprite);
		Assert.Equal("More power", small.descriptionMesh.text);
		Assert.Equal("$0.99", small.price.text);

		small = EngineHost.build<BootListSmallItem>("small2");
		small.init(BootsStore.retrieveBootsById("striker"), string.Empty);
		// With an empty description the price text may stay null or be set empty, and the ??
		// accepts either.
		Assert.Equal(string.Empty, small.price.text ?? string.Empty);

		BootListSmallItemWithParams withParams = row<BootListSmallItemWithParams>("bender");
		Assert.Equal("Bender", withParams.bootName.text);
		Assert.Equal(0.8f, withParams.curveBar.fillBar.transform.localScale.x, 4);
		Assert.Equal("$1.99", withParams.price.text);
	}

	[Fact]
	public void buttonBuysOnceAndUsesWhenOwned() {
		start();
		BootListLargeItem item = row<BootListLargeItem>("rocket");
		List<string> bought = new List<string>();
		item.onBuyButtonClick += id => bought.Add(id);

		Assert.Equal("Buy", item.button.label.text);
		EngineHost.tap(item.button.gameObject);
		EngineHost.tap(item.button.gameObject);
		// Two taps give a single buy event. It carries the store product id "boots.rocket", while
		// the use event below carries the bare boots id.
		Assert.Equal(new[] { "boots.rocket" }, bought);

		PurchaseStore.storePurchase("rocket");
		// The row sees the new purchase only after updateBootData rereads it.
		item.updateBootData();
		List<string> used = new List<string>();
		item.onUseButtonClick += id => used.Add(id);
		Assert.Equal("Use", item.button.label.text);
		Assert.False(item.price.gameObject.activeSelf);
		EngineHost.tap(item.button.gameObject);
		Assert.Equal(new[] { "rocket" }, used);

		SettingsStore.storeSetting(SettingsIds.bootId, "rocket");
		item.updateBootData();
		Assert.False(item.button.gameObject.activeSelf);
	}

	[Fact]
	public void ownershipFromUnibillPurchaseStoreOrConditions() {
		start();
		Assert.Equal("Buy", row<BootListItem>("striker").button.label.text);
		Unibiller.setPurchaseCount("boots.striker", 1);
		try {
			// A fresh row treats a Unibiller purchase count of 1 as owned. The finally puts the
			// count back to 0 even when an assertion fails.
			Assert.Equal("Use", row<BootListItem>("striker").button.label.text);
			// Owning the striker completes the rocket's "own the striker" condition.
			Assert.Equal(1.0f, ProgressStore.retrieveUnlockable("ownStriker"));
		} finally {
			Unibiller.setPurchaseCount("boots.striker", 0);
		}

		// ownStriker stays at 1 after the Unibiller count is reset. With 25 games both rocket
		// conditions are then met, so the row counts the rocket as owned and records it in
		// PurchaseStore.
		SettingsStore.storeSetting(SettingsIds.numberOfGames, 25);
		BootListLargeItem item = row<BootListLargeItem>("rocket");
		Assert.Equal("Use", item.button.label.text);
		Assert.True(PurchaseStore.retrievePurchase("rocket"));
		Assert.All(conditions(item), c => Assert.True(c.done.activeSelf));
	}

	[Fact]
	public void offlineHidesTheButtonOfBootsNotOwned() {
		start();
		BootListLargeItem item = row<BootListLargeItem>("bender");
		item.disableForOffline();
		Assert.Equal(string.Empty, item.price.text);
		// Offline empties the price and hides the button of boots not owned, and a later
		// updateBootData keeps it hidden. An owned row keeps its button.
		Assert.False(item.button.gameObject.activeSelf);
		item.updateBootData();
		Assert.False(item.button.gameObject.activeSelf);

		PurchaseStore.storePurchase("striker");
		BootListItem owned = row<BootListItem>("striker");
		owned.disableForOffline();
		Assert.True(owned.button.gameObject.activeSelf);
	}

	[Fact]
	public void conditionIsDoneOnlyAtExactlyOne() {
		start();
		SettingsStore.storeSetting(SettingsIds.numberOfGoals, 49);
		BootListLargeItem item = row<BootListLargeItem>("bender");
		Assert.Equal(0.98f, ProgressStore.retrieveUnlockable("goals50"), 4);
		Assert.True(conditions(item)[0].todo.activeSelf);
		Assert.Equal("Buy", item.button.label.text);

		SettingsStore.storeSetting(SettingsIds.numberOfGoals, 80);
		item = row<BootListLargeItem>("bender");
		Assert.Equal(1.0f, ProgressStore.retrieveUnlockable("goals50"));
		Assert.True(conditions(item)[0].done.activeSelf);
		Assert.Equal("Use", item.button.label.text);
	}

	[Fact]
	public void orDividerNeedsBothPriceAndCondition() {
		start();
		Assert.False(row<BootListLargeItem>("striker").orDivider.activeSelf);
		Assert.False(row<BootListLargeItem>("legend").orDivider.activeSelf);
	}

	[Fact]
	public void repeatedUpdateKeepsOneListener() {
		start();
		BootListItem item = row<BootListItem>("striker");
		int clicks = 0;
		item.onBuyButtonClick += id => clicks++;
		// After two updates, one tap still counts one click, so updateBootData must not add the
		// listener again.
		item.updateBootData();
		item.updateBootData();
		EngineHost.tap(item.button.gameObject);
		Assert.Equal(1, clicks);
	}
}
