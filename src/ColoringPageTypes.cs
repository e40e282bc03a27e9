public enum ColoringPageTypes {
	CleanColoringPage,
	CleanClearPage,
	CleanMysteryPage,
	LoadedColoringPage,
	LoadedClearPage,
	LoadedMysteryPage
}
