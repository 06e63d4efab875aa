/*
 * Two enums list component kinds and fiducial kinds. Sockets is pinned to 15, so no member has the
 * value 14.
 */
namespace VtsSpi {
	public enum CSDIPFType { Undefined, Chip, Moulded, Ecv, Melf, Sot, Dpack, Soj, Soxx, Plcc, Qfp, Bga, Ccga, Shield, Sockets = 15, Connectors, Nonstandard, Baredie};
	public enum FIDDIPFType { Undefined, Fiducial, Inkspot, Pocket, DetectionInkspot };
}
