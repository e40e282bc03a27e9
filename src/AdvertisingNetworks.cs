public enum AdvertisingNetworks {
	admob,
	chartboost,
	adcolony,
	superawesome
}
