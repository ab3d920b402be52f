/*
 * Fixed strings: the mutex name that detects another instance, the Run key paths and value name
 * used for startup registration, and the text shown in the About box.
 */
namespace Prisarex.DontInterruptMe
{
	using System;

	public static class Constants
	{
		public const String ApplicationKey    = "{8124B5B2-8AC2-482A-B476-126ABBFAE819}";
		public const String InstallPath       = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
		/// <summary>
		/// The 32-bit registry view of the Run key, chosen whenever the OS is 64-bit.
		/// </summary>
		public const String InstallPath64     = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
		public const String InstallKey        = @"DontInterruptMe";
		public const String InstallExe        = @"DontInterruptMe.exe";
		public const String ProductUrl        = @"http://www.product-site.example/dont-interrupt";
		public const String ProductTitle      = @"""Don't Interrupt Me!""";
		public const String ProductVersion    = @"1.4.0.0";
		public const String AssemblyVersion   = @"1.0.0.0";
		public const String ProductCompany    = @"Prisarex Systems, LLC.";
		public const String ProductCopyright  = @"Copyright © 2006 - 2017, Prisarex Systems, LLC - All Rights Reserved";
	}
}
