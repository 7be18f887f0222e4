/*
 * Enumerations for image metadata tag types and IDs, byte order, photo, order and batch status,
 * order type, retrieval mode, delivery resolution and UI request kinds. Several status enums are
 * byte-backed with explicit values, while others rely on implicit numbering that continues by one
 * from the last explicit member.
 */
using System;

namespace ZenriLor
{
	/// <summary>
	/// Members count up by one from UnsignedByte = 1, so AsciiString is 2 and DoubleFloat is 12.
	/// </summary>
	internal enum TagType
	{
		UnsignedByte = 1,
		AsciiString,
		UnsignedShort,
		UnsignedLong,
		UnsignedRational,
		SignedByte,
		Undefined,
		SignedShort,
		SignedLong,
		SignedRational,
		SingleFloat,
		DoubleFloat
	}
	internal enum PhotoStatus : byte
	{
		PrintedOnly = 80,
		SelectedOnly = 83,
		SelectedPrinted = 78
	}
	internal enum PhotoMatchStatus : byte
	{
		Unmatched = 85,
		Matched = 83,
		MultiMatched = 77
	}
	internal enum ByteOrder
	{
		LittleEndian,
		BigEndian
	}
	internal enum OrderStatus : byte
	{
		Unprocessed = 85,
		InProcess = 73,
		Processed = 80
	}
	/// <summary>
	/// Shares the numbers 73 and 80 with InProcess and Processed in OrderStatus.
	/// </summary>
	internal enum OrderBatchStatus : byte
	{
		InProcess = 73,
		Processed = 80
	}
	internal enum OrderType : byte
	{
		Prepay = 65,
		Postpay = 66,
		Special = 83
	}
	internal enum GetMode
	{
		First,
		Next
	}
	internal enum DeliveryImageRes
	{
		Low = 400,
		Mid = 800,
		Full = 0
	}
	/// <summary>
	/// Implicit values run from Message = 0 to CloseProgressBar = 11.
	/// </summary>
	internal enum UIRequest
	{
		Message,
		Query,
		SpecialQuery1,
		SpecialQuery2,
		SpecialQuery3,
		Alert,
		Error,
		FileSelectDialog,
		DescribeProgressBar,
		OpenProgressBar,
		UpdateProgressBar,
		CloseProgressBar
	}
	/// <summary>
	/// Unassigned members take the previous value plus one: ImageHeight is 257, YResolution is 283,
	/// and ColorSpace through ExifImageHeight run from 40961 to 40963.
	/// </summary>
	internal enum ExifTagId
	{
		ImageWidth = 256,
		ImageHeight,
		Orientation = 274,
		XResolution = 282,
		YResolution,
		ResolutionUnit = 296,
		DateTime = 306,
		JPEGIFOffset = 513,
		JPEGIFByteCount,
		YCbCrPositioning = 531,
		ExifVersion = 36864,
		DateTimeOrig = 36867,
		DateTimeDigz,
		ComponentsConfiguration = 37121,
		CompressedBitsPerPixel,
		MakerNote = 37500,
		UserComment = 37510,
		FlashPixVersion = 40960,
		ColorSpace,
		ExifImageWidth,
		ExifImageHeight,
		ExifInteroperability = 40965,
		FileSource = 41728,
		SceneType,
		CustomRendered = 41985,
		ExposureMode,
		WhiteBalance,
		DigitalZoomRatio,
		FocalLengthIn35mmFilm,
		SceneCaptureType,
		GainControl,
		Contrast,
		Saturation,
		Sharpness,
		SubjectDistanceRange = 41996,
		Compression = 259,
		ImageDesc = 270,
		CameraMake,
		CameraModel,
		Software = 305,
		SubSecTime = 37520,
		SubSecTimeOriginal,
		SubSecTimeDigitized,
		ExposureTime = 33434,
		FNumber = 33437,
		SubIFD = 34665,
		ExposureProgram = 34850,
		ISOSpeedRatings = 34855,
		ExposureBiasValue = 37380,
		MaxApertureValue,
		MeteringMode = 37383,
		LightSource,
		Flash,
		FocalLength,
		SensingMethod = 41495,
		CFAPattern = 41730,
		XP_Title = 40091,
		XP_Comment,
		XP_Author,
		XP_Subject = 40095
	}
}
