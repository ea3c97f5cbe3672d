# build: the program, its tests and the box stand-in; test: runs the tests; run: starts the program.
# Both test and run load the stand-in (stubs/build/libusb-1.0.so.0) in place of the real libusb.
STUB = stubs/build/libusb-1.0.so.0
XUNIT = $(shell dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

build:
	mkdir -p stubs/build
	gcc -shared -fPIC -O2 -o $(STUB) stubs/boitier.c -lm
	dotnet build tests -c Release

test: build
	LD_LIBRARY_PATH=$(CURDIR)/stubs/build xvfb-run -a mono $(XUNIT) tests/bin/Release/net48/MegamicrosACQ256.Tests.dll -noshadow -parallel none

run: build
	LD_LIBRARY_PATH=$(CURDIR)/stubs/build mono src/bin/Release/net48/MegamicrosACQ256.exe

.PHONY: build test run
