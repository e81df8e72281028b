/* Stand-in for MSVCRT.dll, the C runtime: it has no code of its own. It is linked against the C
   library, whose isdigit the module finds through it. */
