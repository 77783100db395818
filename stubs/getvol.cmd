#!/bin/sh
# Stand-in for getvol.cmd (Windows' vol): prints a vol line for the drive given, with a serial
# made from this machine's /etc/machine-id.
serial=$(cut -c1-8 /etc/machine-id | tr a-f A-F)
echo " Volume in drive ${1%:} has no label."
echo " Volume Serial Number is $(echo "$serial" | cut -c1-4)-$(echo "$serial" | cut -c5-8)"
